/*
 * Ground boss with two timed attacks that run only while the base class reports stopped. Each one
 * hits the player through game.ShootPlayer with its own damage and plays a shot effect, and all
 * its stats come from EnemyStats index 2. TriggerShoot only flashes a fading muzzle sprite. Death
 * swaps in the explosion sprites, blows up both wheels and sets IsFinished one second later.
 */
using UnityEngine;
using System.Collections;

public class GoldSedan : Boss {

	public tk2dSprite riding;    
    public tk2dSprite shooting; 
    public tk2dSprite exploding;   
    public tk2dSprite explosion;    
    public tk2dSprite shadow; 
    
    public Animator backWheel;
	public Animator frontWheel;
	public GameObject fWExplode;
	public GameObject bWExplode;

	public tk2dSpriteAnimator shot1;
	public tk2dSpriteAnimator shot2;
	public tk2dSpriteAnimator shotBoom;
    
    private bool isFinished;
	private float shootAlpha = 1;

	private float shot2Interval;
	private float shot2Time;
	private float damage2;
	private float shot3Interval;
	private float shot3Time;
	private float damage3;

	public override void TriggerHalfDeath() {}

	protected override void Initialize() {
		transform.localScale = new Vector3 ( 1, 1, 1);
        // x lands between -1.5 and -2.49.
        transform.localPosition = new Vector3 (-1.5f - Random.Range(0, 100) / 100.0f , 0, transform.localPosition.z);
        route = Enemy.Route.GROUND;
        // enemyID has to be set before the stat lookups below, which read index -enemyID-1, that
        // is 2.
        enemyID = -3;
		shot2Interval = EnemyStats.bossShot2Interval[-enemyID - 1];
		damage2 = EnemyStats.bossDamage2[-enemyID - 1];
		shot3Interval = EnemyStats.bossShot3Interval[-enemyID - 1];
		damage3 = EnemyStats.bossDamage3[-enemyID - 1];
    }

  
    public override void MyUpdate() {
		base.MyUpdate();
		// Both timers start at 0, so each attack fires on the first stopped frame and then every
		// interval.
		if (stopped) {
			shot2Time -= Time.deltaTime;
			if (shot2Time < 0) {
				TriggerShoot2();
				shot2Time = shot2Interval;
			}
			shot3Time -= Time.deltaTime;
			if (shot3Time < 0) {
				TriggerShoot3();
				shot3Time = shot3Interval;
			}
		}

		//shotBoom
		if (shotBoom.gameObject.activeSelf) {
			// Hides the boom effect once its "shot" clip ends, ready for TriggerShoot2 to turn it
			// on again.
			if (!shotBoom.IsPlaying("shot")) {
				shotBoom.gameObject.SetActive(false);
			}
		}
    }

    public override void TriggerStop() {
        // no stop
    }

	public override void TriggerShoot() {
		shooting.gameObject.SetActive (true);
		StartCoroutine (FadeShoot ());
	}

	IEnumerator FadeShoot() {
		// Alpha drops by 3 per second, so the fade from 1 lasts about 0.33 s. Alpha is then reset
		// to 1 for the next shot. Overlapping calls share shootAlpha, so the fade goes faster.
		while (shootAlpha >0) {
			yield return new WaitForEndOfFrame();
			shootAlpha -= Time.deltaTime * 3;
			if (shootAlpha < 0) {
				shootAlpha = 0;
			}
			Color c = shooting.color;
			c.a = shootAlpha;
			shooting.color = c;
		}
		shooting.gameObject.SetActive (false);
		shootAlpha = 1;
		Color c2 = shooting.color;
		c2.a = shootAlpha;
		shooting.color = c2;
	}

	void TriggerShoot2() {
		game.ShootPlayer (damage2);
		shotBoom.gameObject.SetActive (true);
		shotBoom.Play ();
	}

	void TriggerShoot3() {
		// The damage lands at once, shot1 plays now, and TriggerShots starts shot2 about 0.1 s
		// later.
		game.ShootPlayer (damage3);
		shot1.gameObject.SetActive (true);
		shot1.Play ();
		StartCoroutine (TriggerShots ());
	}

	IEnumerator TriggerShots() {
		bool fired2 = false;
		float shotTime = 0.0f;
		// Counts frame time until it passes 0.1 s, plays shot2 once, then the loop ends.
		while (!fired2) {
			yield return new WaitForEndOfFrame ();
			shotTime += Time.deltaTime;
			if (shotTime > 0.1 && !fired2) {
				fired2 = true;
				shot2.gameObject.SetActive (true);
				shot2.Play ();
			}
		} 
	}

	public override void TriggerDeath() {
        riding.gameObject.SetActive(false);
        exploding.gameObject.SetActive(true);
        explosion.gameObject.SetActive(true);
        shadow.gameObject.SetActive(false);
        backWheel.Play("enemy wheel explode");
        frontWheel.Play("enemy wheel explode");
        StartCoroutine(TimeDeath());
        fWExplode.SetActive(true);
        bWExplode.SetActive(true);
    }

    private IEnumerator TimeDeath() {
        // IsFinished stays false for one second after TriggerDeath while the explosion shows.
        yield return new WaitForSeconds(1.0f);
        isFinished = true;
    }

    public override bool IsFinished() {
        return isFinished;
    }
	
}
