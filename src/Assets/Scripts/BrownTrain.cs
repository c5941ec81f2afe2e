/*
 * Maps Enemy callbacks onto a rail train with a back car, using EnemyStats row 19: speed 2, damage
 * 60, a shot per second and 650 health. Losing half health (325) fires TriggerHalfDeath, which
 * explodes the back car, reveals a second shooter and sets half, so later shots flash shooting2.
 * Death explodes the front and all three wheels and reports finished after one second.
 */
using UnityEngine;
using System.Collections;

public class BrownTrain : Enemy {

	public tk2dSprite riding;
	public tk2dSprite shooting;
	public tk2dSprite shooting2;
	public Animator backWheel;
	public Animator frontWheel;
	public Animator middleWheel;
	public GameObject fWExplode;
	public GameObject bWExplode;
	public GameObject mWExplode;
	
	public tk2dSprite exploding;
	public tk2dSprite explosion;
	public tk2dSprite backexploding;
	public tk2dSprite backexplosion;
	public tk2dSprite back;
	public tk2dSprite shooter2;
	
	private bool isFinished;
	
	protected override void Initialize() {
		transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		transform.localPosition = new Vector3(-1.5f - Random.Range(0, 100) / 100.0f, 0, transform.localPosition.z);
		route = Route.RAIL;
		this.enemyID = 19;
	}
	
	protected override void CheckValues() {
		
	}
	public void MyUpdate() {
		base.MyUpdate ();
	}
	/// <summary>
	/// Set by TriggerHalfDeath and read by TriggerShoot to choose which muzzle sprite flashes.
	/// </summary>
	bool half = false;
	public override void TriggerStop() {

	}
	
	public override void TriggerShoot() {
		if(!half) {
			shooting.gameObject.SetActive(true);
			StartCoroutine(FadeShoot());
		}
		else {
			shooting2.gameObject.SetActive(true);
			StartCoroutine(FadeShoot());
		}
	}
	
	float shootAlpha = 1.0f;
	
	IEnumerator FadeShoot() {
		while(shootAlpha > 0.0f) {
			yield return new WaitForEndOfFrame();
			shootAlpha -= Time.deltaTime * 3.0f;
			if(shootAlpha < 0.0f) {
				shootAlpha = 0.0f;
			}
			// Both flashes take shooting's color with the faded alpha, so shooting2 also gets
			// shooting's RGB.
			Color c = shooting.color;
			c.a = shootAlpha;
			shooting.color = c;
			shooting2.color = c;
		}
		shooting.gameObject.SetActive(false);
		shooting2.gameObject.SetActive(false);
		shootAlpha = 1.0f;
		Color c2 = shooting.color;
		c2.a = shootAlpha;
		shooting.color = c2;
		shooting2.color = c2;
	}

	/// <summary>
	/// Enemy.Shoot can call this right before TriggerDeath when one hit drops health from above 325
	/// to zero, so the back car explodes as well.
	/// </summary>
	public override void TriggerHalfDeath() {
		backexploding.gameObject.SetActive(true);
		backexplosion.gameObject.SetActive(true);
		back.gameObject.SetActive (false);
		shooter2.gameObject.SetActive (true);
		half = true;
	}
	public override void TriggerDeath() {
		riding.gameObject.SetActive (false);
		shooting.gameObject.SetActive(false);
		exploding.gameObject.SetActive(true);
		explosion.gameObject.SetActive(true);
		backWheel.Play("enemy wheel explode");
		frontWheel.Play("enemy wheel explode");
		middleWheel.Play("enemy wheel explode");
		StartCoroutine(TimeDeath());
		fWExplode.SetActive (true);
		bWExplode.SetActive (true);
		mWExplode.SetActive (true);
	}
	
	IEnumerator TimeDeath() {
		yield return new WaitForSeconds(1.0f);
		isFinished = true;
	}
	
	public override bool IsFinished () {
		return isFinished;
	}
}
