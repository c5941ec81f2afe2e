/*
 * Enemy truck, not a civilian vehicle: it flashes a shooting sprite when TriggerShoot runs. On
 * death it hides its riding, aiming and shooting sprites, shows the explosion and the detached
 * wheel objects, and reports finished one second later through its own isFinished field.
 * TriggerHalfDeath, TriggerStop and CheckValues do nothing.
 */
using System.Collections;
using UnityEngine;

public class YellowTruck : Enemy
{
    public tk2dSprite riding, aiming, shooting, exploding, explosion, shadow;

    public Animator backWheel, frontWheel;

    public GameObject fWExplode, bWExplode;

    protected override void Initialize()
    {
        transform.localScale = new Vector3(1f, 1f, 1f);
        transform.localPosition = new Vector3(-1.5f - Random.Range(0, 100) / 100f, 0, transform.localPosition.z);
        route = Enemy.Route.GROUND;

        enemyID = 7;
    }

    public override void TriggerHalfDeath()
    {

    }

    bool isFinished;
    public void MyUpdate()
    {
        base.MyUpdate();
    }

    public override void TriggerStop()
    {

    }

    override protected void CheckValues()
    {

    }

    /// <summary>
    /// Alpha of the shooting sprite. FadeShoot lowers it by 3 per second, taking about a third of a
    /// second to go from 1 to 0, then resets it to 1 for the next shot; overlapping calls lower the
    /// same value.
    /// </summary>
    float shootAlpha = 1;
    public override void TriggerShoot()
    {
        shooting.gameObject.SetActive(true);

        StartCoroutine(FadeShoot());
    }

    IEnumerator FadeShoot()
    {
        while (shootAlpha > 0)
        {
            yield return new WaitForEndOfFrame();

            shootAlpha -= Time.deltaTime * 3;

            // Clamped so the last frame writes exactly 0 rather than a negative alpha.
            if (shootAlpha < 0)
            {
                shootAlpha = 0;
            }

            Color c = shooting.color;
            c.a = shootAlpha;
            shooting.color = c;
        }

        shooting.gameObject.SetActive(false);

        shootAlpha = 1;

        Color c2 = shooting.color;
        c2.a = shootAlpha;
        shooting.color = c2;
    }

    public override void TriggerDeath()
    {
        riding.gameObject.SetActive(false);
        shooting.gameObject.SetActive(false);
        aiming.gameObject.SetActive(false);
        exploding.gameObject.SetActive(true);
        explosion.gameObject.SetActive(true);
        shadow.gameObject.SetActive(false);

        backWheel.Play("enemy wheel explode");
        frontWheel.Play("enemy wheel explode");

        StartCoroutine(TimeDeath());

        fWExplode.SetActive(true);
        bWExplode.SetActive(true);
    }

    IEnumerator TimeDeath()
    {
        yield return new WaitForSeconds(1);

        isFinished = true;
    }

    public override bool IsFinished()
    {
        return isFinished;
    }
}
