/*
 * Throws a grenade along a three-point cubic spline over totalTime seconds, shrinking it to 30%
 * scale and turning it from -30 to 108 degrees. When the arc ends it hits every enemy with the
 * level's slot-0 drop damage, plays an explosion and deactivates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Grenade : DropItem {

	public tk2dSprite grenade;
	public Game game;

	float totalTime = 1.0f;
	Vector3[] positions = new Vector3[] {
		new Vector3 (3.0f, -5.1f, 0),
		new Vector3 (4, 0.5f, 0),
		new Vector3 (0, 0, 0),
	};

	void OnEnable() {
		grenade.transform.localPosition = positions [0];
		StartCoroutine (MoveGrenade ());
	}
	
	IEnumerator MoveGrenade() {
		float time = 0;
		while (time < 1) {
			yield return new WaitForEndOfFrame();
			// Time only advances while unpaused, so the throw freezes with the game.
			if (Game.IsPaused() == false) {
				time += (Time.deltaTime / totalTime);
				grenade.transform.localPosition = Spline.Interp (positions, time, EasingType.Cubic);
				grenade.transform.localScale = new Vector3 (1 - time / totalTime * 0.7f, 1 - time / totalTime * 0.7f, 1);
				grenade.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, -30 + 138 * (time / totalTime)));
			}
		}

		
		List<Shootable> ens = game.GetEnemies();
		for (int i=0; i < ens.Count; i++) {
			ens[i].Shoot (Settings.dropDamage[0][Settings.dropLevel[0]]);
		}
		
		game.PlayExplosion();
		gameObject.SetActive (false);
	}
}
