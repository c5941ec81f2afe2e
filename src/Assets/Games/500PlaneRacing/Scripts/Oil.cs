/*
 * Oil slick that, while unpaused, calls UpdateOil on every enemy each frame. It moves from the
 * start clip to the loop after at least 0.3 s, switches to the end clip once its time passes the
 * level's slot-1 duration, and deactivates when that clip finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class Oil : DropItem {

	public Game game;
	private tk2dSpriteAnimator anim;
	private int phase = 0; //0=start animation, 1=loop, 2=end animation
	float time;

	void OnEnable() {
		if (anim == null) {
			anim = GetComponent<tk2dSpriteAnimator>();
		}
		anim.Play("start");
		phase = 0;
		time = 0;
	}


	void Update() {
		if (!Game.IsPaused()) {
			List<Shootable> ens = game.GetEnemies();
			for (int i=0; i < ens.Count; i++) {
				ens[i].UpdateOil();
			}
			if (phase == 0 && !anim.IsPlaying("start") && time > 0.3f) {
				phase = 1;
				anim.Play("repeat");
			}else if (phase == 1 && time > Settings.dropTime[1][Settings.dropLevel[1]]) {
				phase = 2;
				anim.Play("end");
			}else if (phase == 2 && !anim.IsPlaying("end")) {
				gameObject.SetActive(false);
			}
			// time counts from enable, so the duration includes the start clip.
			time += Time.deltaTime;
		}
	}
}
