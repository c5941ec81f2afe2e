/*
 * Destroys its game object once the "explosion" animation is no longer playing.
 */
using UnityEngine;

public class SmallExplosion : MonoBehaviour {
	tk2dSpriteAnimator anim;
	// Use this for initialization
	void Start () {
		anim = GetComponent<tk2dSpriteAnimator>();
	}
	
	void Update () {
		if(!anim.IsPlaying("explosion")){
			Destroy(gameObject);
		}
	}
}
