/*
 * Copies another object's world x and y onto this object every frame, in edit mode too, keeping
 * its own z and writing only when they differ.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AVAnchor : MonoBehaviour {
	public GameObject anchorTo;
	// Update is called once per frame
	void Update () {
		if (transform.position.x!=anchorTo.transform.position.x ||transform.position.y!=anchorTo.transform.position.y ) {
			transform.position=new Vector3 (anchorTo.transform.position.x,
			                                anchorTo.transform.position.y,
			                                transform.position.z);
		}
	}
}
