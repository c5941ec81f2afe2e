/*
 * Fades this sprite and its flames sprite together at 3 alpha per second once StartFade is called,
 * then destroys the object after about 0.33 s, when alpha reaches 0.
 */
using UnityEngine;
using System.Collections;

public class ExplodeFrame : MonoBehaviour {

	float alpha = 1f;

	bool stopable;
	tk2dSprite sprite;

	public tk2dSprite flames;

	void Start() {
		sprite = GetComponent<tk2dSprite>();
	}
	void StartFade() {
		StartCoroutine(FadeOut());
	}
	
	IEnumerator FadeOut() {
		while(alpha > 0.0f) {
			yield return new WaitForEndOfFrame();
			alpha -= Time.deltaTime * 3.0f;
			if(alpha < 0.0f) {
				alpha = 0.0f;
			}
			Color c = sprite.color;
			c.a = alpha;
			sprite.color = c;
			c = flames.color;
			c.a = alpha;
			flames.color = c;
		}
		Destroy (gameObject);
	}
}
