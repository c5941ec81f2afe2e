/*
 * Runs a second helper unit that slides in to x -4.6 over 1.5 s, shoots the nearest enemy while
 * canShoot is set, and slides back to x 0 before deactivating. WaitToShoot drives the phases: a
 * 1.5 s unpaused wait, then the slot 5 duration for the current level, then the exit tween. Update
 * turns arms1 toward the target and fires every Settings.air5Interval; each Shoot deals slot 5
 * damage and flashes bang1 through FadeShoot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Air5 : AirSupport
{
	public Game game;
	public GameObject arms1;
	public tk2dSprite bang1;
	
	/// <summary>
	/// Current arm angle in degrees; it steps toward the target by no more than 3 per frame.
	/// </summary>
	private float prevAng1 = 0;
	private bool canShoot = false;
	/// <summary>
	/// Zero at start means the first shooting frame fires right away.
	/// </summary>
	private float toNextShot = 0;
	private float shootAlpha = 1f;
	
	void OnEnable()
	{
		transform.localPosition = new Vector3(0, transform.localPosition.y, transform.localPosition.z);
		Hashtable hash = new Hashtable();
		hash.Add("x", -4.6f);
		hash.Add("time", 1.5f);
		hash.Add("isLocal", true);
		iTween.MoveTo(gameObject, hash);
		StartCoroutine(WaitToShoot());
	}
	
	IEnumerator WaitToShoot()
	{
		// Only unpaused frames reduce the wait, keeping shots off until the entry tween has had
		// its 1.5 s.
		float timeRemaining = 1.5f;
		
		while(timeRemaining > 0)
		{
			if(!Game.IsPaused())
			{
				timeRemaining -= Time.deltaTime;
			}
			yield return new WaitForEndOfFrame(); 
		}
		
		canShoot = true;
		// Duration depends on the slot 5 level at the moment shooting begins.
		timeRemaining = Settings.henchTime[5][Settings.henchLevel[5]];
		while(timeRemaining > 0)
		{
			if(!Game.IsPaused())
			{
				timeRemaining -= Time.deltaTime;
			}
			yield return new WaitForEndOfFrame(); 
		}
		
		canShoot = false;
		Hashtable hash = new Hashtable();
		hash.Add("x", 0f);
		hash.Add("time", 2.5f);
		hash.Add("isLocal", true);
		iTween.MoveTo(gameObject, hash);
		// Scaled-time wait that ignores Game.IsPaused before the object is turned off.
		yield return new WaitForSeconds(2.5f);
		gameObject.SetActive(false);
	}
	
	void Update()
	{
		if(!Game.IsPaused() && canShoot)
		{
			Enemy e = game.GetNearestEnemy();
			float ang1;
			if(e != null)
			{		
				Vector2 loc = new Vector2(e.GetXInSeconds(0), e.center.transform.position.y);
				ang1 = (float)AVMathFunctions.AngleBetweenTwoPoints(arms1.transform.position, loc);
			
				// Example: from 30 toward 25 gives 27; toward 28.5 gives 27, which is clamped back
				// up to 28.5.
				float cang1 = prevAng1;
				if(cang1 > ang1) {
					cang1 -= 3;
					if(cang1 < ang1)
						cang1 = ang1;
				} else if(cang1 < ang1) {
					cang1 += 3;
					if(cang1 > ang1)
						cang1 = ang1;
				}
				arms1.transform.localRotation = Quaternion.Euler(new Vector3(0,0,cang1));
				prevAng1 = cang1;
			}
			
			toNextShot -= Time.deltaTime;
			if(toNextShot < 0)
			{
				Shoot();
				toNextShot = Settings.air5Interval;
			}
		}
	}
	
	void Shoot()
	{
		Enemy e = game.GetNearestEnemy();
		if(e != null)
		{
			e.Shoot(Settings.henchDamage[5][Settings.henchLevel[5]]);
			bang1.gameObject.SetActive(true);
			StartCoroutine(FadeShoot());
		}
	}
	
	IEnumerator FadeShoot()
	{
		while(shootAlpha > 0f)
		{
			yield return new WaitForEndOfFrame();
			// Fading at 3 per second takes about 0.33 s; afterwards the flash is hidden and its
			// alpha restored to 1.
			shootAlpha -= Time.deltaTime*3;
			if(shootAlpha < 0f)
			{
				shootAlpha = 0f;
			}
			
			Color c = bang1.color;
			c.a = shootAlpha;
			bang1.color = c;
		}
		
		bang1.gameObject.SetActive(false);
		shootAlpha = 1f;
		Color c2 = bang1.color;
		c2.a = shootAlpha;
		bang1.color = c2;
	}
}
