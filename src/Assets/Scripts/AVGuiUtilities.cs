/*
 * Pins a GameObject to a corner, an edge midpoint or the center of a tk2dCamera's view, plus fixed
 * offsets. Start computes the spot from ScreenExtents xMax and yMax, measured out from the camera
 * position. Update repeats that every frame in the editor, or in play mode only while update is
 * set, so the anchor can follow a changing view.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AVStartCameraAnchor : MonoBehaviour {

	public enum Position { TOP_LEFT, BASE_LEFT, CENTER, TOP_CENTER, TOP_RIGHT, BASE_RIGHT, BASE_CENTER};
	
	public tk2dCamera cam;
	
	public Position position = Position.TOP_LEFT;
	public float xOffset;
	public float yOffset;
	
	public bool update;
	// Use this for initialization
	void Start () {
		Vector3 vector; 
		float width = cam.ScreenExtents.xMax;
		float height = cam.ScreenExtents.yMax;
		
		switch ( position ){
			case Position.BASE_LEFT:
				vector =new Vector3(-width,-height,transform.position.z);
				break;
			case Position.BASE_RIGHT:
				vector =new Vector3(width,-height,transform.position.z);
				break;
			case Position.CENTER:
				vector =new Vector3(0,0,transform.position.z);
				break;
			case Position.TOP_LEFT:
				vector =new Vector3(-width,height,transform.position.z);
				break;
			case Position.TOP_RIGHT:
				vector =new Vector3(width,height,transform.position.z);
				break;
			case Position.BASE_CENTER:
				vector =new Vector3(0,-height,transform.position.z);
				break;
			case Position.TOP_CENTER:
				vector =new Vector3(0,height,transform.position.z);
				break;
			default:
				vector =new Vector3(0,0,transform.position.z);
				break;
		}
		
	
		
		// Example: xMax 5, yMax 3, TOP_LEFT, camera at (10, 0) and xOffset 1 give (6, 3); z keeps
		// the object's own value.
		vector.x+=cam.gameObject.transform.position.x+xOffset;
		vector.y+=cam.gameObject.transform.position.y+yOffset;
		
		if(!vector.Equals(transform.position))
			transform.position = vector;
	}
	
	// Update is called once per frame
	void Update () {
		if(update || !Application.isPlaying)
		Start();
	}
}
