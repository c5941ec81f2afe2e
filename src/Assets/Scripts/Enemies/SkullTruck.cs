/*
 * Drives a ground-route enemy that fires a three-shot volley. TriggerShoot plays shot1 at once and
 * starts TriggerShots, which fires shot2 and shot3 after about 0.1 and 0.2 seconds of frame time.
 * TriggerDeath hides the truck and its shadow, explodes three wheels, shows three explosion
 * objects and starts TimeDeath, whose one-second wait sets the flag that IsFinished returns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkullTruck : Enemy {
    public tk2dSprite riding;
    public tk2dSprite exploding;
    public tk2dSprite explosion;
    public tk2dSprite shadow;
    public Animator backWheel;
    public Animator frontWheel;
    public Animator middleWheel;
    
    public GameObject fWExplode;
    public GameObject bWExplode;
    public GameObject topExplode;
    
    public tk2dSpriteAnimator shot1;
    public tk2dSpriteAnimator shot2;
    public tk2dSpriteAnimator shot3;

    private bool isFinished = false;
    private float shootAlpha = 1.0f;

    protected override void Initialize() {
        this.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // x spans -1.5 to -2.49, taken from an int roll of 0 to 99.
        this.transform.localPosition = new Vector3(-1.5f - (float) UnityEngine.Random.Range(0, 100) / 100,
            0.0f,
            this.transform.localPosition.z);
        this.route = Route.GROUND;
        this.enemyID = 10;
    }

    public override void TriggerHalfDeath() {
        // Not implemented for this enemy
    }

    protected override void CheckValues() {
    }

    public void MyUpdate() {
        base.MyUpdate();
    }

    public override void TriggerStop() {
    }

    public override void TriggerShoot() {
        shot1.gameObject.SetActive(true);
        shot1.Play();
        StartCoroutine(TriggerShots());
    }

    private IEnumerator TriggerShots() {
        bool fired2 = false;
        bool fired3 = false;
        float shotTime = 0.0f;
        // Loops until both later shots have fired; each flag keeps its shot from replaying on
        // later frames.
        while (!fired2 || !fired3) {
            yield return new WaitForEndOfFrame();
            shotTime += Time.deltaTime;
            // The thresholds are strict on accumulated time: with 0.03 s frames, shot2 fires on
            // the 4th frame (0.12) and shot3 on the 7th (0.21), and one long frame can fire both
            // together.
            if (shotTime > 0.1 && !fired2) {
                fired2 = true;
                shot2.gameObject.SetActive(true);
                shot2.Play();
            }
            if (shotTime > 0.2 && !fired3) {
                fired3 = true;
                shot3.gameObject.SetActive(true);
                shot3.Play();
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
        middleWheel.Play("enemy wheel explode");
        StartCoroutine(TimeDeath());
        fWExplode.SetActive(true);
        bWExplode.SetActive(true);
        topExplode.SetActive(true);
    }
    
    private IEnumerator TimeDeath() {
        yield return new WaitForSeconds(1.0f);
    
        isFinished = true;
    }
    
    public override bool IsFinished() {
        return isFinished;
    }
}
