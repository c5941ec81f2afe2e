/*
 * Each unpaused frame, the timer counts down. Below zero, the defender shoots the nearest enemy
 * using henchDamage[1] at level henchLevel[1], then reloads from defender2Interval. The timer
 * starts at 0, so the first shot comes on the first unpaused frame. With no enemy present, it
 * waits a full interval before trying again.
 */
using UnityEngine;

[System.Serializable]
public class Defender1 : MonoBehaviour {
	public Animator body;
	public tk2dSpriteAnimator boom;
	float toNextShot = 0f;

	public Game game;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

        if (!Game.IsPaused())
        {
            toNextShot -= Time.deltaTime;
            if (toNextShot < 0){
			    Shoot();
                toNextShot = Settings.defender2Interval[Settings.henchLevel[1]];
		    }
        }
	}


	void Shoot(){

		Enemy enemy = game.GetNearestEnemy();
		if (enemy != null)
		{
			enemy.Shoot(Settings.henchDamage[1][Settings.henchLevel[1]]);

            body.Play("defender2 shoot");
			boom.gameObject.SetActive(true);
			boom.Play();
		}
	}
}
