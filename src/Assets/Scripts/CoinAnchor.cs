using UnityEngine;

public class CoinAnchor : MonoBehaviour {

	public tk2dTextMesh text;
	
	// Update is called once per frame
	void Update () {
		// Sits to the left of the text by its rendered width plus a fixed gap, at fixed local y
		// and z.
		transform.localPosition = new Vector3(-text.GetComponent<MeshRenderer>().bounds.size.x - 0.31f , 0.23f , 0 );
	}
}
