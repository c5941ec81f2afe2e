/*
 * Works like Defender1 but uses index 0: henchDamage[0], henchLevel[0] and defender1Interval, with
 * the "defender2shoot" clip. The timer starts at zero, so it fires on the first unpaused frame,
 * and it reloads even when there was no enemy.
 */
using UnityEngine;

[System.Serializable]
public class Defender2 : MonoBehaviour {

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
            if (toNextShot < 0)
            {
                Shoot();
                toNextShot = Settings.defender1Interval[Settings.henchLevel[0]];
            }
        }
	}

	
	void Shoot(){
		
		Enemy enemy = game.GetNearestEnemy();
		if (enemy != null)
		{
			enemy.Shoot(Settings.henchDamage[0][Settings.henchLevel[0]]);

            body.Play("defender2shoot");
			boom.gameObject.SetActive(true);
			boom.Play();
		}
	}
}
