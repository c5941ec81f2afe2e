/*
 * Ground vehicle enlarged to 1.1 scale. When destroyed it swaps its riding sprite for the
 * explosion sprites, plays the wheel explode animation and reports itself finished one second
 * later.
 */
using System.Collections;
using UnityEngine;

public class Bus : Innocent
{
    public tk2dSprite riding, exploding, explosion, shadow;

    public Animator backWheel, frontWheel;

    protected override void Initialize()
    {
        transform.localScale = new Vector3(1.1f, 1.1f, 1f);
        transform.localPosition = new Vector3(-1.5f - Random.Range(0, 100) / 100f, 0f, transform.localPosition.z);
        route = Innocent.Route.GROUND;
        enemyID = 4;
    }

    public override void TriggerDeath()
    {
        riding.gameObject.SetActive(false);
        exploding.gameObject.SetActive(true);
        exploding.GetComponent<Animator>().Play("frame explosion");
        explosion.gameObject.SetActive(true);
        shadow.gameObject.SetActive(false);

        backWheel.Play("enemy wheel explode");
        frontWheel.Play("enemy wheel explode");

        // isFinished becomes true only after this one-second delay, so the explosion shows before
        // the vehicle counts as done.
        StartCoroutine(TimeDeath());
    }

    IEnumerator TimeDeath()
    {
        yield return new WaitForSeconds(1);

        isFinished = true;
    }
}
