/*
 * Flies a rocket along a three-point cubic spline over totalTime seconds, turning it from 54 to 74
 * degrees. It then applies the level's slot-6 drop damage: air enemies take full damage, other
 * enemies and innocents take half, and any other shootable is skipped. An explosion plays 1.5
 * units above the item before it deactivates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Rocket : DropItem {

	public tk2dSprite rocket;
	public Game game;

	float totalTime = 1.0f;
	Vector3[] positions = new Vector3[] {
		new Vector3 (3.67379f, -0.4118516f, 4.77f),
		new Vector3 (1.866224f, 0.670904f, 4.77f),
		new Vector3 (-0.535316f, 1.956802f, 4.77f),
	};

	void OnEnable() {
		rocket.transform.localPosition = positions [0];
		StartCoroutine (MoveRocket ());
	}
	
	IEnumerator MoveRocket() {
		float time = 0;
		while (time < 1) {
			yield return new WaitForEndOfFrame();
			// Pausing freezes the flight.
			if (Game.IsPaused() == false) {
				time += (Time.deltaTime / totalTime);
				rocket.transform.localPosition = Spline.Interp (positions, time, EasingType.Cubic);
				rocket.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 54 + 20 * (time / totalTime)));
			}
		}

		//rockets kick ass up in the air
		//and then hit the fella as well
		List<Shootable> ens = game.GetEnemies();
		for (int i=0; i < ens.Count; i++) {
			if (ens[i] is Enemy) {
				Enemy e = (ens[i] as Enemy);
				if (e.GetRoute() == Enemy.Route.AIR) {
					e.Shoot (Settings.dropDamage[6][Settings.dropLevel[6]]);
				}else {
					e.Shoot (0.5f * Settings.dropDamage[6][Settings.dropLevel[6]]);
				}
			}else if (ens[i] is Innocent) {
				Innocent e = (ens[i] as Innocent);
				e.Shoot (0.5f * Settings.dropDamage[6][Settings.dropLevel[6]]);
			}
		}

		Vector2 v = transform.position;
		// The explosion is offset 1.5 units up from the item's position.
		v.y += 1.5f;
		game.PlayExplosion2(v);
		gameObject.SetActive (false);
	}
}
