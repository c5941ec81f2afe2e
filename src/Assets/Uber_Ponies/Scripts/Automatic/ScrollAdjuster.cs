/*
 * Each frame, moves the right mask to the right anchor's x and sets the scroll area's visible
 * length to the distance between the two anchors; for example, anchors at x = -2 and x = 3 give a
 * length of 5. The value is written only when it differs, compared exactly as floats.
 */
using UnityEngine;

public class ScrollAdjuster : MonoBehaviour 
{
	public GameObject leftAnchor = null;
	public GameObject rightAnchor = null;
	public GameObject rightMask = null;
	public tk2dUIScrollableArea scroll = null;
	
	void Update()
	{
		float left = leftAnchor.transform.position.x;
		float right = rightAnchor.transform.position.x;
		
		if(rightMask.transform.position.x!=right)
			rightMask.transform.position = new Vector3(right,rightMask.transform.position.y,rightMask.transform.position.z);
		
		if(scroll.VisibleAreaLength !=right-left)
			scroll.VisibleAreaLength = right-left;
	}
}
