/*
 * Works like Air1 but with two gun arms and two flashes: slides in to local x -4.6, shoots for
 * Settings.henchTime[3] at henchLevel[3], then slides back to x 0 and deactivates. Update turns
 * both arms toward the nearest enemy and fires every Settings.air2Interval.
 */
using UnityEngine;
using System.Collections;

public class Air2 : AirSupport 
{
	public Game 		game;
	public GameObject 	arms1;
	public GameObject 	arms2;
	public tk2dSprite 	bang1;
	public tk2dSprite 	bang2;
	
	private float		prevAng1;
	private float		prevAng2;
	
	private bool		canShoot;
	private float 		toNextShot;
	private float		shootAlpha = 1;
	
	void OnEnable()
	{
    	// Resets x so every activation starts its slide from the same place.
    	transform.localPosition = new Vector3(0, transform.localPosition.y, transform.localPosition.z);
    	
        Hashtable hash = new Hashtable();
        
        hash.Add("x", -4.6f);
        hash.Add("time", 1.5f);
        hash.Add("isLocal", true);
        
        iTween.MoveTo(gameObject, hash);
        
		StartCoroutine (WaitToShoot());
	}

	private IEnumerator WaitToShoot()
	{
		// Counts only unpaused time, matching the 1.5 s slide-in.
		float timeRemaining = 1.5f;
        while (timeRemaining > 0)
        {
            if (!Game.IsPaused())
            {
                timeRemaining -= Time.deltaTime;
            }
            
            yield return new WaitForEndOfFrame();
        }

		canShoot = true;

        // Shooting time for hench slot 3 at its current level, also frozen while paused.
        timeRemaining = Settings.henchTime[3][Settings.henchLevel[3]];

        while (timeRemaining > 0)
        {
            if (!Game.IsPaused())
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
        
        // Not pause-aware, unlike the loops above; matches the 2.5 s slide-out.
        yield return new WaitForSeconds(2.5f);
        
        gameObject.SetActive(false);
    }
	
	void Update()
	{
		if (!Game.IsPaused() && canShoot)
		{
            Enemy enemy = game.GetNearestEnemy();
			
            if (enemy != null)
            {
                Vector2 hPos = new Vector2(enemy.GetXInSeconds(0), enemy.center.transform.position.y);
                
                // Each arm aims from its own position at the same enemy point, keeping its own
                // previous angle.
                float ang = (float) AVMathFunctions.AngleBetweenTwoPoints(arms1.transform.position, hPos);

                float cAng = prevAng1;

                if (cAng < 0)
                {
                    cAng += 360;
                }
                    
                if (cAng > ang)
                {
                    // Turns 3 degrees per frame, three times Air1's rate, and snaps to the target
                    // on overshoot: 350 toward 349 lands on 349, not 347.
                    cAng -= 3;

                    if (cAng < ang)
                    {
                        cAng = ang;
                    }
                }
                else
                if (cAng < ang)
                {
                    cAng += 3;

                    if (cAng > ang)
                    {
                        cAng = ang;
                    }
                }
    
                arms1.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, cAng));
            
                prevAng1 = cAng;
                
                // Same enemy point as for the first arm, only now measured from arms2.
                hPos = new Vector2(enemy.GetXInSeconds(0), enemy.center.transform.position.y);
                
                ang = (float) AVMathFunctions.AngleBetweenTwoPoints(arms2.transform.position, hPos);

                cAng = prevAng2;

                if (cAng < 0)
                {
                    cAng += 360;
                }
                    
                if (cAng > ang)
                {
                    cAng -= 3;

                    if (cAng < ang)
                    {
                        cAng = ang;
                    }
                }
                else
                if (cAng < ang)
                {
                    cAng += 3;

                    if (cAng > ang)
                    {
                        cAng = ang;
                    }
                }
    
                arms2.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, cAng));
            
                prevAng2 = cAng;
            }
            
			// Starting at 0, the timer fires on the first shooting frame; the rest carries over
			// between visits.
			toNextShot -= Time.deltaTime;
            if (toNextShot < 0)
            {
                Shoot();
                toNextShot = Settings.air2Interval;
            }
        }
	}

	private void Shoot()
	{
		// Both arms share one target and one shot, so damage is applied once per interval.
		Enemy enemy = game.GetNearestEnemy();
		
        if (enemy != null)
        {
            // Damage comes from hench slot 3 at its level, not from slot 2 as in Air1.
            enemy.Shoot(Settings.henchDamage[3][Settings.henchLevel[3]]);
            
            bang1.gameObject.SetActive(true);
            bang2.gameObject.SetActive(true);
            
            StartCoroutine(FadeShoot());
        }
    }
    
    /// <summary>
    /// One shared alpha fades both flashes together at 3 per second, about a third of a second.
    /// </summary>
    private IEnumerator FadeShoot()
    {
        while (shootAlpha > 0)
        {
            yield return new WaitForEndOfFrame();
            
            shootAlpha -= Time.deltaTime*3;
            
            if (shootAlpha < 0)
            {
                shootAlpha = 0;
            }
            
            Color c = bang1.color;
            c.a = shootAlpha;
            bang1.color = c;
            
            c = bang2.color;
            c.a = shootAlpha;
            bang2.color = c;
        }
        
        bang1.gameObject.SetActive(false);
        bang2.gameObject.SetActive(false);
        
        // Restoring alpha 1 on both sprites lets the next pair of flashes start fully opaque.
        shootAlpha = 1;
        
        Color c2 = bang1.color;
        c2.a = shootAlpha;
        bang1.color = c2;
        
        c2 = bang2.color;
        c2.a = shootAlpha;
        bang2.color = c2;
    }
}
