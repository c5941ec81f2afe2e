/*
 * Fades this object's sprite from opaque to invisible at 3 alpha per second, taking about 0.33 s,
 * when Fade is called; alpha is not reset afterwards.
 */
using UnityEngine;
using System.Collections;

public class Enemy01Wheel : MonoBehaviour {

	tk2dSprite sprite;


	float alpha = 1.0f;
	void Start() {
		sprite = GetComponent<tk2dSprite>();
	}
	void Fade() {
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
		}
	}
}
