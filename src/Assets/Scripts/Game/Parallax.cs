/*
 * Slides a background layer by the camera position times its speed, wrapping every spriteWidth.
 */
using UnityEngine;

public class Parallax : MonoBehaviour {
	public float speed;
	public float spriteWidth;
	// Use this for initialization
	void Start () {
		// Divided by 100 once, so a width of 2048 wraps at 20.48.
		spriteWidth/=100;
	}

	void Update () {
		
	}

	public void SetPosition(float camPos){
		float newPos = (camPos * speed)%spriteWidth;
		transform.localPosition = new Vector3 (newPos,transform.localPosition.y,transform.localPosition.z);
	}
}
