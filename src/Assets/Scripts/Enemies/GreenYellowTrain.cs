/*
 * Animates a rail enemy that can lose its back section before it dies. Before TriggerHalfDeath,
 * TriggerShoot plays the arms animation and the shotBoom sprite animation. Afterwards the half
 * flag sends shots to the second shooter's flash, which FadeShoot fades out. TriggerDeath hides
 * the riding and shooting sprites, explodes all three wheels and starts TimeDeath, whose
 * one-second wait gates IsFinished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GreenYellowTrain : Enemy {
    public tk2dSprite riding;
    public tk2dSprite shooting;
    public tk2dSprite exploding;
    public tk2dSprite explosion;
    public Animator backWheel;
    public Animator frontWheel;
    public Animator middleWheel;

    public tk2dSprite backexploding;
    public tk2dSprite backexplosion;
    public tk2dSprite back;
    public tk2dSprite shooter2;
    public tk2dSprite shooting2;

    /// <summary>
    /// Set only by TriggerHalfDeath and never cleared here; it chooses which branch TriggerShoot
    /// takes.
    /// </summary>
    private bool half = false;
    
    public GameObject fWExplode;
    public GameObject bWExplode;
    public GameObject mWExplode;

    public Animator doors;
    public tk2dSpriteAnimator shotBoom;
    public Animator arms;

    private bool isFinished = false;
    /// <summary>
    /// Alpha of the second shooter's flash: 1 between fades, falling to 0 during FadeShoot, and
    /// shared by every FadeShoot run.
    /// </summary>
    private float shootAlpha = 1.0f;

    protected override void Initialize() {
        this.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // x lands between -1.5 and -2.49, since Random.Range(0, 100) returns 0 to 99; a roll of 0
        // gives -1.5.
        this.transform.localPosition = new Vector3(-1.5f - (float) UnityEngine.Random.Range(0, 100) / 100,
            0.0f,
            this.transform.localPosition.z);
        this.route = Route.RAIL;
        this.enemyID = 20;
    }
    
    protected override void CheckValues() {
    }

    public override void TriggerHalfDeath() {
        backexploding.gameObject.SetActive(true);
        backexplosion.gameObject.SetActive(true);
        back.gameObject.SetActive(false);
        shooter2.gameObject.SetActive(true);
        half = true;
    }

    public void MyUpdate() {
        base.MyUpdate();
    }

    public override void TriggerStop() {
        doors.Play("doors opening");
    }

    /// <summary>
    /// Alpha falls by three per second, so the fade lasts about a third of a second, or about 20
    /// frames of 0.05 each at 60 frames per second. The colour is taken from shooting, but only
    /// shooting2 is written.
    /// </summary>
    private IEnumerator FadeShoot() {
        while (shootAlpha > 0.0f) {
            yield return new WaitForEndOfFrame();

            shootAlpha -= Time.deltaTime * 3.0f;

            // Clamping to 0 makes the last frame fully transparent and ends the loop.
            if (shootAlpha < 0.0f) {
                shootAlpha = 0.0f;
            }

            Color c = shooting.color;
            c.a = shootAlpha;
            shooting2.color = c;
        }

        shooting2.gameObject.SetActive(false);
        
        // Alpha is restored to opaque after the sprite is hidden, so the next shot starts fully
        // visible.
        shootAlpha = 1.0f;

        Color c2 = shooting.color;
        c2.a = shootAlpha;
        shooting2.color = c2;
    }

    public override void TriggerShoot() {
        if (half) {
            shooting2.gameObject.SetActive(true);
            StartCoroutine(FadeShoot());
        } else {
            shotBoom.gameObject.SetActive(true);
            arms.Play("enemy 08 shooting");
            shotBoom.Play();
        }
    }

    public override void TriggerDeath() {
        riding.gameObject.SetActive(false);
        shooting.gameObject.SetActive(false);
        exploding.gameObject.SetActive(true);
        explosion.gameObject.SetActive(true);
        backWheel.Play("enemy wheel explode");
        frontWheel.Play("enemy wheel explode");
        middleWheel.Play("enemy wheel explode");
        StartCoroutine(TimeDeath());
        fWExplode.SetActive(true);
        bWExplode.SetActive(true);
        mWExplode.SetActive(true);
    }
    
    private IEnumerator TimeDeath() {
        yield return new WaitForSeconds(1.0f);
    
        isFinished = true;
    }
    
    public override bool IsFinished() {
        return isFinished;
    }
}
