/*
 * A ground boss that, while the Boss base reports it stopped, hits the player with damage2 and
 * plays shotBoom every shot2Interval. Because the timer starts at 0, the first hit lands on the
 * first stopped frame. Its stats come from EnemyStats index 0, from enemyID -1. TriggerShoot fades
 * the shooting flash at 3 alpha per second, and on death the boss swaps in its explosion sprites,
 * blows up both wheels and reports finished one second later.
 */
using UnityEngine;
using System.Collections;

public class ArmouredHearse : Boss {
	public tk2dSprite riding;
	public tk2dSprite shooting;
	public tk2dSprite exploding;
	public tk2dSprite explosion;
	public tk2dSprite shadow;
	public Animator backWheel;
	public Animator frontWheel;
	public GameObject fWExplode;
	public GameObject bWExplode;
	public tk2dSpriteAnimator shotBoom;
	
	private bool isFinished = false;
	private float shootAlpha = 1f;
	
	private float shot2Interval;
	private float shot2Time;
	private float damage2;
	
	public override void TriggerHalfDeath () {
		
	}
	
	protected override void Initialize () {
		transform.localScale = new Vector3(1, 1, 1);
		// The integer roll 0..99 puts x between -2.49 and -1.5.
		transform.localPosition = new Vector3(-1.5f - Random.Range(0, 100)/100.0f, 0f, transform.localPosition.z);
		route = Route.GROUND;
		enemyID = -1;
		shot2Interval = EnemyStats.bossShot2Interval[-enemyID-1];
		damage2 = EnemyStats.bossDamage2[-enemyID-1];
	}
	
	public override void MyUpdate () {
		base.MyUpdate();
		if(stopped) {
			shot2Time -= Time.deltaTime;
			if(shot2Time < 0) {
				TriggerShoot2();
				shot2Time = shot2Interval;
			}
		}
		// Turns shotBoom off after its "shot" animation ends so the next hit can restart it.
		if(shotBoom.gameObject.activeSelf) {
			if(!shotBoom.IsPlaying("shot")) {
				shotBoom.gameObject.SetActive(false);
			}
		}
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
	
	private void TriggerShoot2() {
		game.ShootPlayer(damage2);
		shotBoom.gameObject.SetActive(true);
		shotBoom.Play ();
	}
	
	public override void TriggerDeath () {
		riding.gameObject.SetActive(false);
		exploding.gameObject.SetActive(true);
		explosion.gameObject.SetActive(true);
		shadow.gameObject.SetActive(false);
		
		backWheel.Play("enemy wheel explode");
		frontWheel.Play("enemy wheel explode");
		
		// IsFinished becomes true one scaled second from here.
		StartCoroutine(TimeDeath());
		fWExplode.SetActive(true);
		bWExplode.SetActive(true);
	}
	
	private IEnumerator TimeDeath () {
		yield return new WaitForSeconds(1f);
		isFinished = true;
	}
	
	public override bool IsFinished () {
		return isFinished;
	}
}
