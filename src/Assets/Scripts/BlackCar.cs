/*
 * Maps the Enemy base class's callbacks onto a ground car's sprites, with stats from EnemyStats
 * row 4 (speed 1, damage 20, a shot per second, 112 health). Stopping shows the aiming sprite, and
 * each shot flashes a muzzle sprite that fades out. Death swaps in explosion sprites and wheel
 * animations, and IsFinished turns true one second later.
 */
using UnityEngine;
using System.Collections;

public class BlackCar : Enemy {

	public tk2dSprite riding;
	public tk2dSprite aiming;
	public tk2dSprite shooting;
	public Animator backWheel;
	public Animator frontWheel;
	public GameObject fWExplode;
	public GameObject bWExplode;

	public tk2dSprite exploding;
	public tk2dSprite explosion;
	public tk2dSprite shadow;

	private bool isFinished;

	protected override void Initialize() {
		transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		// Random.Range(0, 100) on integers gives 0 to 99, so local x lands between -2.49 and -1.5.
		transform.localPosition = new Vector3(-1.5f - Random.Range(0, 100) / 100.0f, 0, transform.localPosition.z);
		route = Route.GROUND;
		this.enemyID = 4;
	}

	protected override void CheckValues() {

	}
	public void MyUpdate() {
		base.MyUpdate ();
	}
	public override void TriggerHalfDeath() {

	}
	public override void TriggerStop() {
		aiming.gameObject.SetActive(true);
	}

	public override void TriggerShoot() {
		shooting.gameObject.SetActive(true);
		StartCoroutine(FadeShoot());
	}

	float shootAlpha = 1.0f;

	/// <summary>
	/// Alpha falls by 3 per second, so the flash fades in about 0.33 s, well inside the one-second
	/// shot interval. Resetting alpha to 1 readies the next flash.
	/// </summary>
	IEnumerator FadeShoot() {
		while(shootAlpha > 0.0f) {
			yield return new WaitForEndOfFrame();
			shootAlpha -= Time.deltaTime * 3.0f;
			if(shootAlpha < 0.0f) {
				shootAlpha = 0.0f;
			}
			Color c = shooting.color;
			c.a = shootAlpha;
			shooting.color = c;
		}
		shooting.gameObject.SetActive(false);
		shootAlpha = 1.0f;
		Color c2 = shooting.color;
		c2.a = shootAlpha;
		shooting.color = c2;
	}

	public override void TriggerDeath() {
		riding.gameObject.SetActive (false);
		shooting.gameObject.SetActive(false);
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

	IEnumerator TimeDeath() {
		yield return new WaitForSeconds(1.0f);
		isFinished = true;
	}

	public override bool IsFinished () {
		return isFinished;
	}
}
