/*
 * Runs one timed visit of an air-support unit: on enable it slides in to local x -4.6, shoots for
 * the time in Settings.henchTime[2] at henchLevel[2], then slides back to x 0 and deactivates.
 * While shooting is allowed, Update turns the arms toward the nearest enemy and fires every
 * Settings.air1Interval, and each hit fades a muzzle flash.
 */
using UnityEngine;
using System.Collections;

public class Air1 : AirSupport 
{
	public Game 		game;
	public GameObject 	arms;
	public tk2dSprite 	bang;
	
	private float		prevAng;
	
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
		// Matches the 1.5 s slide-in and counts only unpaused time, so pausing delays the first
		// shot.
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

        timeRemaining = Settings.henchTime[2][Settings.henchLevel[2]];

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
        
        // WaitForSeconds does not stop for Game.IsPaused, unlike the loops above; it matches the
        // 2.5 s slide-out before the object turns off.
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
                
                float ang = (float) AVMathFunctions.AngleBetweenTwoPoints(arms.transform.position, hPos);

                // Steps at most 1 degree per frame and snaps on overshoot; a prevAng of -10
                // becomes 350, so a target of 20 is approached by counting down 349, 348 and on.
                float cAng = prevAng;

                if (cAng < 0)
                {
                    cAng += 360;
                }
                    
                if (cAng > ang)
                {
                    cAng --;

                    if (cAng < ang)
                    {
                        cAng = ang;
                    }
                }
                else
                if (cAng < ang)
                {
                    cAng ++;

                    if (cAng > ang)
                    {
                        cAng = ang;
                    }
                }
    
                arms.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, cAng));
            
                prevAng = cAng;
            }
            
			// toNextShot starts at 0, so the first frame with shooting allowed fires at once, and
			// whatever remains carries over to the next activation.
			toNextShot -= Time.deltaTime;
            if (toNextShot < 0)
            {
                Shoot();
                toNextShot = Settings.air1Interval;
            }
        }
	}

	private void Shoot()
	{
		Enemy enemy = game.GetNearestEnemy();
		
        if (enemy != null)
        {
            enemy.Shoot(Settings.henchDamage[2][Settings.henchLevel[2]]);
            
            bang.gameObject.SetActive(true);
            
            StartCoroutine(FadeShoot());
        }
    }
    
    private IEnumerator FadeShoot()
    {
        while (shootAlpha > 0)
        {
            yield return new WaitForEndOfFrame();
            
            // Fades at 3 alpha per second, so a flash lasts about a third of a second.
            shootAlpha -= Time.deltaTime*3;
            
            if (shootAlpha < 0)
            {
                shootAlpha = 0;
            }
            
            Color c = bang.color;
            c.a = shootAlpha;
            bang.color = c;
        }
        
        bang.gameObject.SetActive(false);
        
        // Restoring alpha 1 lets the next flash start fully opaque.
        shootAlpha = 1;
        
        Color c2 = bang.color;
        c2.a = shootAlpha;
        bang.color = c2;
    }
}
