// Stand-in for the iTween tweening asset (no registry serves it): MoveBy moves an object by "x"/"y"/"z" over
// "time" seconds after "delay", then sends "oncomplete" to the object's components.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	Hashtable args;
	Vector3 from, by;
	float elapsed;
	bool moving;

	public static Hashtable Hash(params object[] args) {
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveBy(GameObject target, Hashtable args) {
		target.AddComponent<iTween>().args = args;
	}

	float Get(string key) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0;

	void Start() {
		by = new Vector3(Get("x"), Get("y"), Get("z"));
		elapsed = -Get("delay");
	}

	void Update() {
		if ((elapsed += Time.deltaTime) < 0) return;
		if (!moving) {
			moving = true;
			from = transform.position;
		}
		float done = Math.Min(1, elapsed / Math.Max(Get("time"), 1e-6f));
		transform.position = from + by * done;
		if (done < 1) return;
		Destroy(this);
		if (args.ContainsKey("oncomplete")) gameObject.SendMessage((string)args["oncomplete"]);
	}
}
