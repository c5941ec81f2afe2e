using UnityEngine;

public class AVTextSnapper : MonoBehaviour {

	public tk2dTextMesh snapTo;
	
	MeshRenderer mesh;
	
	// Use this for initialization
	void Start () {
		// The renderer is looked up once. snapTo must be set before Start.
		mesh = snapTo.GetComponent<MeshRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		// Each frame, moves this right of snapTo's position by the text's current rendered width.
		transform.position = new Vector3(snapTo.transform.position.x + mesh.bounds.size.x, transform.position.y, transform.position.z );
	}
}
