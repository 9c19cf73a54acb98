/*
 * Stretches the object's x scale to its y scale times the screen ratio, scales its x position by
 * that same ratio, and sets z scale to 0.1.
 */
using UnityEngine;

public class Scale : MonoBehaviour {

	// Use this for initialization
	void Start () {
		//scale backgoround full screen
		float ratio=(float)(480 * Screen.width)/(float)(320*Screen.height);
		float realScaleX=transform.localScale.y*ratio;
		float realScalePx=transform.localPosition.x*ratio;
		transform.localScale=new Vector3(realScaleX,transform.localScale.y,0.1f);
		transform.localPosition=new Vector3(realScalePx,transform.localPosition.y,0);
	}
}
