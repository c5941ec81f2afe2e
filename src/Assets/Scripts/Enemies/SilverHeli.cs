using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives an air-route enemy placed slightly below the other spawns. TriggerShoot shows and plays
/// the shotBoom animation. TriggerDeath hides the flying sprite and the shot, plays the plane
/// explosion animation and starts TimeDeath; IsFinished reports true once its one-second wait has
/// passed.
/// </summary>
public class SilverHeli : Enemy {
    public tk2dSprite riding;
    public tk2dSprite exploding;
    public tk2dSprite explosion;
    public tk2dSpriteAnimator shotBoom;
    private bool isFinished = false;

    protected override void Initialize() {
        this.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // y is fixed at -0.3, while x varies from -1.5 to -2.49.
        this.transform.localPosition = new Vector3(-1.5f - (float) UnityEngine.Random.Range(0, 100) / 100,
            -0.3f,
            this.transform.localPosition.z);
        this.route = Route.AIR;
        this.enemyID = 14;
    }

    public void MyUpdate() {
        base.MyUpdate();
    }

    public override void TriggerHalfDeath() {
        // Not implemented for this enemy
    }

    protected override void CheckValues() {
    }

    public override void TriggerStop() {
    }

    public override void TriggerShoot() {
        shotBoom.gameObject.SetActive(true);
        shotBoom.Play();
    }

    public override void TriggerDeath() {
        riding.gameObject.SetActive(false);
        shotBoom.gameObject.SetActive(false);
        exploding.gameObject.SetActive(true);
        // exploding's object must carry an Animator, or GetComponent returns null and Play throws.
        exploding.GetComponent<Animator>().Play("plane explode");
        explosion.gameObject.SetActive(true);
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
