/*
 * Ground vehicle that heals the player when destroyed. It restores health up to the maximum, shows
 * a circle effect that rises and fades, swaps to its explosion sprites and marks itself finished
 * one second later.
 */
using System.Collections;
using UnityEngine;

public class Ambulance : Innocent
{
    public tk2dSprite riding, exploding, explosion, shadow, circle, circConts;

    public Animator backWheel, frontWheel;

    protected override void Initialize()
    {
        transform.localScale = new Vector3(1, 1, 1);
        // Local x lands between -2.49 and -1.5, because Random.Range(0, 100) with int bounds
        // returns 0 to 99.
        transform.localPosition = new Vector3(-1.5f - Random.Range(0, 100) / 100f, 0f, transform.localPosition.z);
        route = Innocent.Route.GROUND;

        enemyID = 7;
    }

    public void MyUpdate()
    {
        base.MyUpdate();
    }

    IEnumerator Fade()
    {
        yield return new WaitForSeconds(0.5f);
        
        // Waits half a second, then lowers alpha by 2 per second, so a fully opaque circle fades
        // out in about half a second before it is hidden.
        Color c = circle.color;
        while (c.a > 0)
        {         
            yield return new WaitForEndOfFrame();
            c.a -= Time.deltaTime * 2;
            circle.color = c;
            circConts.color = c;
        }

        circle.gameObject.SetActive(false);
    }

    public override void TriggerDeath()
    {
        circle.gameObject.SetActive(true);

        Hashtable h = new Hashtable();
        h.Add("y", circle.transform.localPosition.y + 0.8f);
        h.Add("isLocal", true);
        iTween.MoveTo(circle.gameObject, h);

        StartCoroutine(Fade());

        // Adds the heal, then clamps it: with health 90, a value of 20 and a max of 100, the
        // result is 100, not 110.
        Settings.health += Settings.ambulanceHealthValue;
        if (Settings.health > Settings.maxHealth)
        {
            Settings.health = Settings.maxHealth;
        }

        riding.gameObject.SetActive(false);
        exploding.gameObject.SetActive(true);
        exploding.GetComponent<Animator>().Play("frame explosion");
        explosion.gameObject.SetActive(true);
        shadow.gameObject.SetActive(false);

        backWheel.Play("enemy wheel explode");
        frontWheel.Play("enemy wheel explode");

        StartCoroutine(TimeDeath());
    }

    IEnumerator TimeDeath()
    {
        yield return new WaitForSeconds(1);

        isFinished = true;
    }
}
