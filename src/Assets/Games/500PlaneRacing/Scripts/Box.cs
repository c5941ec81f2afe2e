/*
 * Box that breaks on any hit. It hides itself, drops out of the game's shootable list, spawns an
 * explosion and a half-scale reward at its spot, and adds one to Settings.boxesDestroyed.
 */
using UnityEngine;

public class Box : Shootable {

	public Animator animator;
	public Game game;
	public GameObject explosionPrefab;
	public GameObject rewardPrefab;
	private bool isFinished;
	private int health = 1;

	public override void Shoot(float damage) {
		// The damage argument is ignored, so health goes straight to 0.
		health = 0;
		gameObject.SetActive (false);
		game.RemoveShootable (this);
		GameObject o = (GameObject) Instantiate (explosionPrefab);
		o.transform.position = transform.position;
		GameObject o2 = (GameObject) Instantiate (rewardPrefab);
		o2.transform.position = transform.position;
		o2.transform.localScale = new Vector3 (0.5f, 0.5f, 0.01f);
		Settings.boxesDestroyed++;
	}

	public override void UpdateOil () {}

	public override float GetHealth () {
		return health;
	}

	public override bool IsFinished() {
		return isFinished;
	}

	public override void MyUpdate () {}
}
