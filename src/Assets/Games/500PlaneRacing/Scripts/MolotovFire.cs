/*
 * Burning patch that each unpaused frame deals per-second damage to every shootable on the ground,
 * and a shootable that is not an Enemy counts as grounded. On enable it resets the flames to zero
 * scale and full alpha, then grows them in pairs every 0.1 s with iTween. It burns for the drop
 * duration, fades over 0.7 s and deactivates. fromMolotov picks the player's level of slot 5 for
 * damage and duration, otherwise level 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MolotovFire : MonoBehaviour {

	public tk2dSprite[] flames;
	private Game game;
	private bool fromMolotov = true;

	public void SetGame(Game game) {
		this.game = game;
	}

	void Update() {
		if (!Game.IsPaused()) {
			// game is set only through SetGame, which must run before this object is enabled.
			List<Shootable> enemies = game.GetEnemies();
			for (int i=0; i < enemies.Count; i++) {
				bool isOnGround = true;
				if (enemies[i] is Enemy) {
					if ((enemies[i] as Enemy).GetRoute() != Enemy.Route.GROUND) {
						isOnGround = false;
					}
				}
				if (isOnGround) {
					if (fromMolotov) {
						// Multiplying by deltaTime makes the table value damage per second.
						enemies[i].Shoot (Settings.dropDamage[5][Settings.dropLevel[5]] * Time.deltaTime);
					}else {
						enemies[i].Shoot (Settings.dropDamage[5][0] * Time.deltaTime);
					}
				}
			}
		}
	}

	public void SetFromMolotov(bool b) {
		fromMolotov = b;
	}

	void OnEnable() {
		Color c = flames [0].color;
		c.a = 1;
		for (int i=0; i < flames.Length; i++) {
			flames[i].transform.localScale = new Vector3 (0,0, 1);
			flames[i].color = c;
		}
		StartCoroutine (FireAhAhAAAAh ());
	}

	IEnumerator FireAhAhAAAAh() {
		// Starting at 0.1 makes the first pair begin growing on the first unpaused frame.
		float time = 0.1f;
		int i = 0;
		while (i < flames.Length) {
			yield return new WaitForEndOfFrame();
			if (!Game.IsPaused()) {
				time += Time.deltaTime;
			}
			if (time > 0.1f) {
				time = 0;
				Hashtable h = new Hashtable();
				h.Add ("x", 1);
				h.Add ("y", 1f);
				h.Add ("time", 0.3f);
				h.Add ("isLocal", true);
				iTween.ScaleTo(flames[i].gameObject, h);
				// Flames are grown two at a time, so flames.Length must be even or flames[i+1]
				// runs past the end.
				iTween.ScaleTo(flames[i+1].gameObject, h);
				i += 2;
			}
		}
	
		time = 0;
		float totalTimes = Settings.dropTime[5][0];
		if (fromMolotov) {
			totalTimes = Settings.dropTime[5][Settings.dropLevel[5]];
		}
		while (time < totalTimes) {
			if (!Game.IsPaused()) {
				time += Time.deltaTime;
			}
			yield return new WaitForEndOfFrame();
		}

		float alpha = 1;
		Color c = flames [0].color;
		// Alpha falls by 1/0.7 per second, so it goes from 1 to 0 in 0.7 s. Every flame takes
		// flames[0]'s color.
		while (alpha > 0) {
			if (!Game.IsPaused()) {
				alpha -= Time.deltaTime / 0.7f;
				c.a = alpha;
				for (int j=0; j < flames.Length; j++) {
					flames [j].color = c;
				}
			}
			yield return new WaitForEndOfFrame();
		}
		
		gameObject.SetActive (false);
	}
}
