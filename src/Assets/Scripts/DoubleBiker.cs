/*
 * Maps Enemy callbacks onto a ground bike with two back wheels, using EnemyStats row 6: speed 3,
 * damage 30, a shot every 0.5 s and 42 health. Stopping changes no sprites. Each shot shows the
 * shot-burst animation and plays the arms' shooting state. Death hides the rider and shadow, blows
 * up all three wheels and reports finished after one second.
 */
using UnityEngine;
using System.Collections;

public class DoubleBiker : Enemy {

	public tk2dSprite riding;
	public tk2dSprite aiming;
	public Animator backWheel;
	public Animator backWheel2;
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
		this.enemyID = 6;
	}

	public override void TriggerHalfDeath() {

	}
	
	protected override void CheckValues() {
		
	}
	
	public void MyUpdate() {
		base.MyUpdate ();
	}
	public override void TriggerStop() {

	}
	
	public override void TriggerShoot() {
		shotBoom.gameObject.SetActive (true);
		arms.Play("enemy 08 shooting");
		shotBoom.Play();
	}
	public override void TriggerDeath() {
		riding.gameObject.SetActive (false);
		exploding.gameObject.SetActive(true);
		explosion.gameObject.SetActive(true);
		shadow.gameObject.SetActive(false);
		backWheel.Play("enemy wheel explode");
		backWheel2.Play("enemy wheel explode");
		frontWheel.Play("enemy wheel explode");
		StartCoroutine(TimeDeath());
		fWExplode.SetActive (true);
		bWExplode.SetActive (true);
	}
	
	/// <summary>
	/// TriggerDeath starts this, so IsFinished turns true one second after the fatal hit.
	/// </summary>
	IEnumerator TimeDeath() {
		yield return new WaitForSeconds(1.0f);
		isFinished = true;
	}
	
	public override bool IsFinished () {
		return isFinished;
	}
}
