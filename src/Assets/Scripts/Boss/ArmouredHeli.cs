/*
 * An air boss placed 0.3 lower that, while stopped, hits the player with damage2 every
 * shot2Interval and shows shotBoom until its "boom" animation ends. Its stats come from EnemyStats
 * index 1, from enemyID -2. TriggerShoot fades a muzzle flash. TriggerDeath hides the body and the
 * boom, plays "plane explode" and marks the boss finished one second later.
 */
using UnityEngine;
using System.Collections;

public class ArmouredHeli : Boss {
	public tk2dSprite riding;
	public tk2dSprite exploding;
	public tk2dSprite explosion;
	public tk2dSpriteAnimator shotBoom;
	public tk2dSprite shooting;
	
	private bool isFinished = false;
	private float shootAlpha = 1f;
	
	private float shot2Interval;
	private float shot2Time;
	private float damage2;
	
	protected override void Initialize () {
		transform.localScale = new Vector3(1, 1, 1);
		transform.localPosition = new Vector3(-1.5f - Random.Range(0, 100)/100.0f, -.3f, transform.localPosition.z);
		route = Route.AIR;
		enemyID = -2;
		// -(-2)-1 gives index 1.
		shot2Interval = EnemyStats.bossShot2Interval[-enemyID-1];
		damage2 = EnemyStats.bossDamage2[-enemyID-1];
	}
	
	public override void TriggerHalfDeath () {
		
	}
	
	public override void MyUpdate () {
		base.MyUpdate();
		if(stopped) {
			// Logs the remaining time on every stopped frame.
			Debug.Log(shot2Time);
			shot2Time -= Time.deltaTime;
			if(shot2Time < 0) {
				TriggerShoot2();
				shot2Time = shot2Interval;
			}
		}
		if(shotBoom.gameObject.activeSelf) {
			if(!shotBoom.IsPlaying("boom")) {
				shotBoom.gameObject.SetActive(false);
			}
		}
	}
	
	private void TriggerShoot2() {
		game.ShootPlayer(damage2);
		shotBoom.gameObject.SetActive(true);
		shotBoom.Play ();
	}
	
	public override void TriggerStop () {
		
	}
	
	public override void TriggerShoot () {
		shooting.gameObject.SetActive(true);
		StartCoroutine(FadeShoot());
	}
	
	private IEnumerator FadeShoot () {
		while(shootAlpha > 0f)
		{
			yield return new WaitForEndOfFrame();
			shootAlpha -= Time.deltaTime*3;
			if(shootAlpha < 0f)
			{
				shootAlpha = 0f;
			}
			
			Color c = shooting.color;
			c.a = shootAlpha;
			shooting.color = c;
		}
		
		shooting.gameObject.SetActive(false);
		shootAlpha = 1f;
		Color c2 = shooting.color;
		c2.a = shootAlpha;
		shooting.color = c2;
	}
	
	public override void TriggerDeath () {
		riding.gameObject.SetActive(false);
		shotBoom.gameObject.SetActive(false);
		exploding.gameObject.SetActive(true);
		((Animator)exploding.gameObject.GetComponent(typeof(Animator))).Play("plane explode");
		explosion.gameObject.SetActive(true);
		
		StartCoroutine(TimeDeath());
	}
	
	private IEnumerator TimeDeath () {
		yield return new WaitForSeconds(1f);
		isFinished = true;
	}
	
	public override bool IsFinished () {
		return isFinished;
	}
}
