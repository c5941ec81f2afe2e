/*
 * Ground vehicle using stats slot 8. Its destruction counts an oil tanker kill, plays a game
 * explosion offset half a unit up and right, and deals Settings.dropDamage[0][0] to every
 * Shootable in game.GetEnemies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tanker : Innocent
{
    public tk2dSprite riding, explosion, shadow;

    public Animator backWheel, frontWheel;

    protected override void Initialize()
    {
        transform.localScale = new Vector3(1, 1, 1);
        transform.localPosition = new Vector3(-1.5f - Random.Range(0, 100) / 100f, 0f, transform.localPosition.z);
        route = Innocent.Route.GROUND;

        enemyID = 8;
    }

    public override void TriggerDeath()
    {
        Settings.oilTankerKills++;

        riding.gameObject.SetActive(false);
        explosion.gameObject.SetActive(true);
        shadow.gameObject.SetActive(false);

        backWheel.Play("enemy wheel explode");
        frontWheel.Play("enemy wheel explode");

        StartCoroutine(TimeDeath());

        game.PlayExplosion(new Vector2(transform.position.x + 0.5f, transform.position.y + 0.5f));

        // The same damage goes to each entry in the list, and each entry handles it through its
        // own Shoot override.
        List<Shootable> enemies = game.GetEnemies();

        for (int i = 0; i < enemies.Count; i ++)
        {
            enemies[i].Shoot(Settings.dropDamage[0][0]);
        }
    }

    IEnumerator TimeDeath()
    {
        yield return new WaitForSeconds(1);

        isFinished = true;
    }
}
