/*
 * Drives a ground-route enemy. TriggerStop replaces the riding sprite with the aiming sprite, and
 * TriggerShoot shows a muzzle flash that FadeShoot fades and hides. TriggerDeath hides every body
 * sprite and the shadow, plays the explosion animations on the body and both wheels, and starts
 * TimeDeath. IsFinished becomes true one second after TriggerDeath.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RedCar : Enemy {
    public tk2dSprite riding;
    public tk2dSprite aiming;
    public tk2dSprite shooting;
    public tk2dSprite exploding;
    public tk2dSprite explosion;
    public tk2dSprite shadow;
    public Animator backWheel;
    public Animator frontWheel;
    
    public GameObject fWExplode;
    public GameObject bWExplode;
    
    private bool isFinished = false;
    private float shootAlpha = 1.0f;

    protected override void Initialize() {
        this.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // x lies between -1.5 and -2.49; a roll of 20 gives -1.7.
        this.transform.localPosition = new Vector3(-1.5f - (float) UnityEngine.Random.Range(0, 100) / 100,
            0.0f,
            this.transform.localPosition.z);
        this.route = Route.GROUND;
        this.enemyID = 1;
    }

    public void MyUpdate() {
        base.MyUpdate();
    }

    protected override void CheckValues() {
    }
    
    public override void TriggerHalfDeath() {
        // Not implemented for this enemy
    }

    public override void TriggerStop() {
        riding.gameObject.SetActive(false);
        aiming.gameObject.SetActive(true);
    }

    public override void TriggerShoot() {
        shooting.gameObject.SetActive(true);
        StartCoroutine(FadeShoot());
    }
    
    /// <summary>
    /// Alpha loses deltaTime times three per frame, so the flash fades in about a third of a
    /// second, or about 20 frames at 60 frames per second.
    /// </summary>
    private IEnumerator FadeShoot() {
        while (shootAlpha > 0.0f) {
            yield return new WaitForEndOfFrame();

            shootAlpha -= Time.deltaTime * 3.0f;

            // The clamp keeps alpha at 0, so the final frame is fully transparent and the loop
            // exits.
            if (shootAlpha < 0.0f) {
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
        riding.gameObject.SetActive(false);
        shooting.gameObject.SetActive(false);
        aiming.gameObject.SetActive(false);
        exploding.gameObject.SetActive(true);
        // exploding's object needs an Animator component; without one, GetComponent returns null
        // and this call throws.
        exploding.GetComponent<Animator>().Play("frame explosion");
        explosion.gameObject.SetActive(true);
        shadow.gameObject.SetActive(false);
        backWheel.Play("enemy wheel explode");
        frontWheel.Play("enemy wheel explode");
        StartCoroutine(TimeDeath());
        fWExplode.SetActive(true);
        bWExplode.SetActive(true);
    }
    
    private IEnumerator TimeDeath() {
        yield return new WaitForSeconds(1.0f);
    
        isFinished = true;
    }
    
    public override bool IsFinished() {
        return isFinished;
    }
}
