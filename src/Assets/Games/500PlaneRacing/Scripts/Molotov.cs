/*
 * Throws a bottle along the same arc as the grenade. When the arc ends it turns on the flames with
 * the upgraded level and hides itself.
 */
using UnityEngine;
using System.Collections;

public class Molotov : DropItem {

	public tk2dSprite grenade;
	public Game game;
	public MolotovFire flames;

	float totalTime = 1.0f;
	Vector3[] positions = new Vector3[] {
		new Vector3 (3.0f, -5.1f, 0),
		new Vector3 (4, 0.5f, 0),
		new Vector3 (0, 0, 0),
	};
	void OnEnable() {
		grenade.transform.localPosition = positions [0];
		StartCoroutine (MoveGrenade ());
		// MolotovFire.Update reads game every frame, so the flames get it here before the arc ends
		// and they are enabled.
		flames.SetGame (game);
	}
	
	IEnumerator MoveGrenade() {
		float time = 0;
		while (time < 1) {
			yield return new WaitForEndOfFrame();
			if (Game.IsPaused() == false) {
				time += (Time.deltaTime / totalTime);
				grenade.transform.localPosition = Spline.Interp (positions, time, EasingType.Cubic);
				grenade.transform.localScale = new Vector3 (1 - time / totalTime * 0.7f, 1 - time / totalTime * 0.7f, 1);
				grenade.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, -30 + 138 * (time / totalTime)));
			}
		}
		// true makes the flames use the player's level of drop slot 5 instead of level 0.
		flames.SetFromMolotov (true);
		flames.gameObject.SetActive (true);
		gameObject.SetActive (false);
	}
}
