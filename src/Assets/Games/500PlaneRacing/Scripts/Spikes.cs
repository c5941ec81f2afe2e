/*
 * Spike strip that resets to a fixed spot and plays its animation. After the "spikes" clip it
 * slides left at 7 units per second until x passes -5.5. Each unpaused frame it deals per-second
 * damage to nearby ground enemies and calls their UpdateOil.
 */
using UnityEngine;
using System.Collections.Generic;

public class Spikes : DropItem {

	public Game game;
	public tk2dSpriteAnimator anim;

	void OnEnable() {
		transform.localPosition = new Vector3 (1.983815f, -1.567025f, 2.94f);
		anim.Play ();
	}

	void Update() {
		if (!Game.IsPaused()) {
			if (!anim.IsPlaying("spikes")) {
				transform.localPosition = new Vector3 (transform.localPosition.x - Time.deltaTime * 7 , transform.localPosition.y, transform.localPosition.z);
				if (transform.localPosition.x < -5.5) {
					gameObject.SetActive(false);
				}
			}
			List<Enemy> l = game.GetNearbyGroundEnemies (transform.position, Settings.spikeRadius);
			for (int i=0; i < l.Count; i++) {
				// Scaling by deltaTime makes the slot-3 level damage a per-second rate.
				l[i].Shoot (Settings.dropDamage[3][Settings.dropLevel[3]] * Time.deltaTime);
				l[i].UpdateOil();
			}
		}
	}
}
