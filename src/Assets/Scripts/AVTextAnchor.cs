using UnityEngine;

public class AVTextAnchor : MonoBehaviour {

	public tk2dTextMesh anchorTo;
	
	// Update is called once per frame
	void Update () {
		// Each frame, moves this left by the rendered width of anchorTo, so it follows changes in
		// the text's length.
		transform.localPosition = new Vector3(-anchorTo.GetComponent<MeshRenderer>().bounds.size.x , transform.localPosition.y , transform.localPosition.z );
	}
}
