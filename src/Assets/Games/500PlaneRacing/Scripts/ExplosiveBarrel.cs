/*
 * Barrel that explodes on its first hit. It hides itself, deals splash damage to enemies within
 * the barrel radius, leaves the shootable list and spawns an explosion.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExplosiveBarrel : Shootable {

	public Animator animator;
	public Game game;
	public GameObject explosionPrefab;

	private int health = 1;

	public override void Shoot(float damage) {
		health = 0;
		gameObject.SetActive (false);
		// The incoming damage is ignored, and the splash uses dropDamage slot 2 at the current
		// dropLevel[2].
		List<Enemy> l = game.GetNearbyEnemies (transform.position, Settings.explosiveBarrelExplosionRadius);
		for (int i=0; i < l.Count; i++) {
			l[i].Shoot(Settings.dropDamage[2][Settings.dropLevel[2]]);
		}
		game.RemoveShootable (this);
		GameObject o = (GameObject) Instantiate (explosionPrefab);
		o.transform.position = transform.position;
	}

	public override void UpdateOil () {}

	public override float GetHealth () {
		return health;
	}

	public override bool IsFinished() {
		return false;
	}

	public override void MyUpdate () {}
}
