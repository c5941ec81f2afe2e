/*
 * Maps the Enemy base class's callbacks onto a ground hearse's sprites, with stats from EnemyStats
 * row 9 (speed 1, damage 28, a shot per second, 220 health). Each shot enables the shot-burst
 * object and plays its sprite animation alongside the arms' shooting state. Death hides the
 * riding, aiming and shadow sprites, shows the explosion and wheel blasts, and sets the finished
 * flag after one second.
 */
using UnityEngine;
using System.Collections;

public class BlackHearse : Enemy {

	public tk2dSprite riding;
	public tk2dSprite aiming;
	public Animator backWheel;
	public Animator frontWheel;
	public GameObject fWExplode;
	public GameObject bWExplode;
	
	public tk2dSprite exploding;
	public tk2dSprite explosion;
	public tk2dSprite shadow;
	public tk2dSpriteAnimator shotBoom;
	public Animator arms;
	
	private bool isFinished;
	
	protected override void Initialize() {
		transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		transform.localPosition = new Vector3(-1.5f - Random.Range(0, 100) / 100.0f, 0, transform.localPosition.z);
		route = Route.GROUND;
		this.enemyID = 9;
	}
	
	protected override void CheckValues() {
		
	}

	public override void TriggerHalfDeath() {
		
	}

	public void MyUpdate() {
		base.MyUpdate ();
	}
	public override void TriggerStop() {
		aiming.gameObject.SetActive(true);
	}

	
	public override void TriggerShoot() {
		shotBoom.gameObject.SetActive (true);
		arms.Play("enemy 7 shoot");
		shotBoom.Play();
	}
	public override void TriggerDeath() {
		riding.gameObject.SetActive (false);
		aiming.gameObject.SetActive(false);
		exploding.gameObject.SetActive(true);
		explosion.gameObject.SetActive(true);
		shadow.gameObject.SetActive(false);
		backWheel.Play("enemy wheel explode");
		frontWheel.Play("enemy wheel explode");
		StartCoroutine(TimeDeath());
		fWExplode.SetActive (true);
		bWExplode.SetActive (true);
	}
	
	/// <summary>
	/// IsFinished stays false for this one-second window after TriggerDeath starts the coroutine.
	/// </summary>
	IEnumerator TimeDeath() {
		yield return new WaitForSeconds(1.0f);
		isFinished = true;
	}
	
	public override bool IsFinished () {
		return isFinished;
	}
}
