/*
 * A rail boss whose rear car can be destroyed on its own: TriggerHalfDeath swaps the back sprite
 * for its explosion and sets half. While stopped, a timer plays the shot1 and shot2 muzzle
 * animations 0.1 s apart every shot2Interval, but only before half. The damage2 hit on the player
 * comes from TriggerShoot together with shotBoom. Stats come from EnemyStats index 4, from enemyID
 * -5.
 */
using UnityEngine;
using System.Collections;

public class ArmouredTrain : Boss {
	public tk2dSprite riding;
	public tk2dSprite exploding;
	public tk2dSprite explosion;
	public Animator[] wheels;
	public GameObject[] wheelExplode;
	public tk2dSpriteAnimator shot1;
	public tk2dSpriteAnimator shot2;
	public tk2dSprite backexploding;
	public tk2dSprite backexplosion;
	public tk2dSprite back;
	
	private bool half = false;
	
	private bool isFinished = false;
	
	public tk2dSpriteAnimator shotBoom;
	public GameObject bar;
	
	private float shot2Interval;
	private float shot2Time;
	private float damage2;
	
	protected override void Initialize () {
		transform.localScale = new Vector3(1, 1, 1);
		transform.localPosition = new Vector3(-1.5f - Random.Range(0, 100)/100.0f, 0f, transform.localPosition.z);
		route = Route.RAIL;
		// -(-5)-1 gives index 4.
		enemyID = -5;
		shot2Interval = EnemyStats.bossShot2Interval[-enemyID-1];
		damage2 = EnemyStats.bossDamage2[-enemyID-1];
	}
	
	public override void TriggerHalfDeath () {
		Debug.Log("half death boss");
		backexploding.gameObject.SetActive(true);
		backexplosion.gameObject.SetActive(true);
		back.gameObject.SetActive(false);
		
		half = true;
	}
	
	public override void MyUpdate () {
		base.MyUpdate();
		if(stopped) {
			shot2Time -= Time.deltaTime;
			// shot2Time starts at 0, so the first stopped frame already plays the shots.
			if(shot2Time < 0) {
				TriggerShoot2();
				shot2Time = shot2Interval;
			}
		}
		if(shotBoom.gameObject.activeSelf) {
			if(!shotBoom.IsPlaying("shot")) {
				shotBoom.gameObject.SetActive(false);
			}
		}
	}
	
	public override void TriggerStop () {
		
	}
	
	public override void TriggerShoot () {
		game.ShootPlayer(damage2);
		shotBoom.gameObject.SetActive(true);
		shotBoom.Play ();
	}
	
	private void TriggerShoot2() {
		// Once half is set, the timed muzzle animations stop, while TriggerShoot still deals
		// damage.
		if(!half) {
			shot1.gameObject.SetActive(true);
			shot1.Play();
			StartCoroutine(TriggerShots());
		}
	}
	
	private IEnumerator TriggerShots () {
		bool fired2 = false;
		float shotTime = 0f;
		while(!fired2) {
			yield return new WaitForEndOfFrame();
			shotTime += Time.deltaTime;
			if(shotTime > .1f && !fired2) {
				fired2 = true;
				shot2.gameObject.SetActive(true);
				shot2.Play ();
			}
		}
	}
	
	public override void TriggerDeath () {
		// Death hides the bar, explodes every wheel in both arrays and reports finished one second
		// later.
		bar.SetActive(false);
		riding.gameObject.SetActive(false);
		exploding.gameObject.SetActive(true);
		explosion.gameObject.SetActive(true);
		
		for(int i = 0; i < wheels.Length; i++)
		{
			wheels[i].Play("enemy wheel explode");
		}
		
		StartCoroutine(TimeDeath());
		for(int i = 0; i < wheelExplode.Length; i++)
		{
			wheelExplode[i].SetActive(true);
		}
	}
	
	private IEnumerator TimeDeath () {
		yield return new WaitForSeconds(1f);
		isFinished = true;
	}
	
	public override bool IsFinished () {
		return isFinished;
	}
}
