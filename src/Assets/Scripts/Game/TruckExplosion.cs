/*
 * Replaces an intact truck with its wreck. Explode hides the frame, shadow and wheels, plays the
 * frame and small explosions, then fades the wreck. Reset restores those parts and full alpha so
 * the truck can explode again.
 */
using UnityEngine;
using System.Collections;

public class TruckExplosion : MonoBehaviour {
	public GameObject frame,shadow,backWheel,frontWheel;
	public Animator frameExplode;
	public GameObject smallExplosion;
	public tk2dSprite frameExplodeSprite;

	public void Reset(){
		frame.SetActive (true);
		shadow.SetActive (true);
		backWheel.SetActive (true);
		frontWheel.SetActive (true);
		frameExplode.gameObject.SetActive (false);
		smallExplosion.SetActive (false);
		Color c = frameExplodeSprite.color;
		c.a = 1;
		frameExplodeSprite.color = c;
	}

	public void Explode(){
		frame.SetActive (false);
		shadow.SetActive (false);
		backWheel.SetActive (false);
		frontWheel.SetActive (false);
		frameExplode.gameObject.SetActive (true);
		frameExplode.Play ("frameExplode");
		smallExplosion.SetActive (true);
		StartCoroutine (FadeOut());
	}
	IEnumerator FadeOut(){
		// The wreck stays fully visible for half a second, then fades over about one second. Alpha
		// is set to 0 at the end because the loop can finish below zero.
		yield return new WaitForSeconds (0.5f);
		float alpha = 1;
		while (alpha > 0) {
			yield return new WaitForEndOfFrame ();
			alpha -= Time.deltaTime;
			Color c = frameExplodeSprite.color;
			c.a = alpha;
			frameExplodeSprite.color = c;
		}
		alpha = 0;
		Color c2 = frameExplodeSprite.color;
		c2.a = alpha;
		frameExplodeSprite.color = c2;

	}
}
