/*
 * Sends each camera position to every Parallax layer in the array.
 */
using UnityEngine;

public class ParallaxManager : MonoBehaviour {
	public Parallax[] parallax;

	public void MyUpdate(float camPos){

		foreach (Parallax p in parallax) {
			p.SetPosition (camPos);
		}
		
	}
}
