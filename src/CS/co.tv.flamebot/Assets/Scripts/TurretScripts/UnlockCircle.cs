/*
 * Plays an unlock reveal and dismisses it when the player taps the mover. On enable, the mover is
 * shrunk to the local origin and tweened up to full size, unlockItems are hidden, a sound plays,
 * and unlockText appears after one second. Update raycasts every touch, and a hit on the mover
 * hides the text and deactivates this object.
 */
using UnityEngine;
using System.Collections;

public class UnlockCircle : MonoBehaviour {

	public GameObject[] unlockItems;
	public AVtk2dButton mover;
	public Camera gameCamera;
	
	public AudioController audioController;
	
	public GameObject unlockText;
	
	void Update ()
	{
		// Every active touch is checked each frame, so one tap can be handled on several frames.
		for (int i=0; i < Input.touches.Length; i++)
		{
			HandleTouch(Input.touches[i].position);
		}
	}
	
	void HandleTouch(Vector2 position)
	{
		Ray ray = gameCamera.ScreenPointToRay(position);
		RaycastHit hit = new RaycastHit();
		// Physics.Raycast hits only 3D colliders, so the mover needs one within 1000 units of the
		// camera.
		if (Physics.Raycast(ray, out hit, 1000))
		{
			if(hit.collider.gameObject == mover.gameObject)
			{				
				unlockText.SetActive(false);
				// Deactivating also stops DelayText, so a tap within the first second keeps the
				// text from appearing.
				gameObject.SetActive(false);
			}
		}
	}
	
	void OnEnable()
	{
		mover.transform.localScale = new Vector3(0.2f,0.2f,1f);
		mover.transform.localPosition = new Vector3(0f,0f,0f);
		
		Hashtable h = new Hashtable();
		h.Add("x",0);
		h.Add("y",1.32f);
		h.Add("time",1);
		// With isLocal false, x 0 and y 1.32 are world coordinates, while the reset above is
		// local.
		h.Add("isLocal",false);
		iTween.MoveTo(mover.gameObject, h);
		
		h = new Hashtable();
		h.Add("x",1f);
		h.Add("y",1f);
		h.Add("time",1);
		iTween.ScaleTo(mover.gameObject,h);
		
		for (int i=0; i < unlockItems.Length; i++)
		{
			// Null slots in unlockItems are skipped.
			if (unlockItems[i] != null)
			{
				unlockItems[i].SetActive(false);
			}
		}
		
		StartCoroutine(DelayText());
		
		audioController.PlayClip(AudioController.ClipName.unlockItem);
	}
	
	
	IEnumerator DelayText()
	{
		yield return new WaitForSeconds(1f);
		unlockText.SetActive(true);
	}
}
