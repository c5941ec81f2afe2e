/*
 * Replays "explosion" on each re-enable and deactivates its object, instead of destroying it, when
 * the animation stops.
 */
using UnityEngine;

public class SmallExplosion2 : MonoBehaviour {
	tk2dSpriteAnimator anim;
	// Use this for initialization
	void Start () {
		anim = GetComponent<tk2dSpriteAnimator>();
	}
	void OnEnable(){
		// Null on the first enable, because OnEnable runs before Start.
		if (anim != null) {
			anim.Play ("explosion");
		}
	}
	
	void Update () {
		if(!anim.IsPlaying("explosion")){
			gameObject.SetActive(false);
		}
	}
}
