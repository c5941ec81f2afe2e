/*
 * Drops a body straight down from local y 0 at 7 units per second while unpaused, then hides it,
 * plays an explosion, hits every enemy from game.GetEnemies() with the damage for hench slot 6 at
 * its level, and deactivates itself.
 */
using UnityEngine;

public class Air4 : AirSupport
{
	public GameObject body;
	public Game game;
	private bool falling = true;
	void OnEnable()
	{
		falling = true;
		transform.localPosition = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);
		body.SetActive(true);
	}
	
	void Update()
	{
		if(falling && !Game.IsPaused())
		{
			// Threshold is -4.6; falling from 0 takes about 0.66 s of unpaused time.
			if(transform.localPosition.y > -3.9f-.7f)
			{
				transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y -Time.deltaTime*7, transform.localPosition.z);
			}
			else
			{
				falling = false;
				body.SetActive(false);
				game.PlayExplosion();
				var enemies = game.GetEnemies();
				for(int i = 0; i < enemies.Count; i++)
				{
					Debug.Log(Settings.henchLevel.Length);
					Debug.Log(Settings.henchLevel[5]);
					string s = "[";
					for(int j = 0; j < Settings.henchLevel.Length; j++)
					{
						s += Settings.henchLevel[j] + ",";
					}
					s += "]";
					Debug.Log(s);
					enemies[i].Shoot(Settings.henchDamage[6][Settings.henchLevel[6]]);
				}
				gameObject.SetActive(false);
			}
		}
	}
}
