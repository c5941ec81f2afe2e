/*
 * Boat-route enemy with ID 18 that does nothing for stop or half-death and has empty reward
 * checks. Shooting flashes a muzzle sprite that fades in about a third of a second. Death hides
 * the riding and muzzle sprites, shows the explosion and sets IsFinished one second later.
 */
using UnityEngine;
using System.Collections;

public class BigArmyBoat : Enemy {

	public tk2dSprite riding;    
    public tk2dSprite shooting;
    public tk2dSprite exploding;   
    public tk2dSprite explosion;    
    public tk2dSprite shadow; 
    
    private bool isFinished;
	private float shootAlpha = 1;

	protected override void CheckValues() {}

	protected override void Initialize() {
		transform.localScale = new Vector3 ( 1, 1, 1);
        // x lands between -1.5 and -2.49.
        transform.localPosition = new Vector3 (-1.5f - Random.Range(0, 100) / 100.0f , 0, transform.localPosition.z);
        route = Enemy.Route.BOAT;
        enemyID = 18;
    }

    public override void TriggerStop() {
        // no stop
    }

	public override void TriggerShoot() {
		shooting.gameObject.SetActive (true);
		StartCoroutine (FadeShoot ());
	}

	public override void TriggerHalfDeath() {}

	IEnumerator FadeShoot() {
		// Alpha falls by 3 per second from 1, so the fade lasts about 0.33 s. It then resets to 1
		// so the next TriggerShoot starts opaque, and overlapping calls share shootAlpha.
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

	public override void TriggerDeath() {
        riding.gameObject.SetActive(false);
		shooting.gameObject.SetActive(false);
        exploding.gameObject.SetActive(true);
        explosion.gameObject.SetActive(true);
        shadow.gameObject.SetActive(false);
        // IsFinished stays false for one second while the explosion sprites show.
        StartCoroutine(TimeDeath());
    }

    private IEnumerator TimeDeath() {
        yield return new WaitForSeconds(1.0f);
        isFinished = true;
    }

    public override bool IsFinished() {
        return isFinished;
    }
}
