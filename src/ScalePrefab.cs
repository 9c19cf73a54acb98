using UnityEngine;

public class ScalePrefab : MonoBehaviour {

	// Use this for initialization
	void Start () {
		float ratio=(float)(480 * Screen.width)/(float)(320*Screen.height);
		// Same width stretch as Scale, but the position is left unchanged; z scale is forced to
		// 0.1.
		float realScaleX=transform.localScale.y*ratio;
		transform.localScale=new Vector3(realScaleX,transform.localScale.y,0.1f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
