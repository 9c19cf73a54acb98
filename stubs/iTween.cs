// Plain stand-in for the iTween tweening asset (no registry serves it): Hash builds the table of its arguments,
// MoveBy moves nothing.
using System.Collections;
using UnityEngine;

public class iTween {
	public static Hashtable Hash(params object[] args) {
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveBy(GameObject target, Hashtable args) { }
}
