/*
 * Launches a rocket at the nearest enemy on a level-based interval and keeps the turret body
 * turned toward that enemy. Shoot spawns the rocket under body, tweens it to the enemy's position
 * predicted one second ahead, and plays the boom animation. The Boom coroutine waits out the
 * flight; if the enemy's health reaches zero first, it removes the rocket with no explosion or
 * damage. Otherwise it spawns an explosion, destroys the rocket and applies damage, and
 * RemoveExplosion deletes the explosion after two unpaused seconds.
 */
using UnityEngine;
using System.Collections;

public class Turret7 : Turret {

	public Game game;
	
	public GameObject body;
	public GameObject rocketPrefab;
	
	private float prevAng;
	
	public tk2dSpriteAnimator boom;
	public GameObject explosionPrefab;
	private float toNextShot;
	
	/// <summary>
	/// Clears RocketRocket children, since the Boom coroutines that would destroy them stop when
	/// this component is disabled.
	/// </summary>
	void OnEnable () {
		RocketRocket[] rockets = GetComponentsInChildren<RocketRocket>();
		for (int i=0; i < rockets.Length; i++)
		{
			Destroy(rockets[i].gameObject);
		}
	}
	
	public override void MyUpdate () {
		toNextShot -= Time.deltaTime;
		if (toNextShot < 0f)
		{
			Shoot();
			toNextShot = Settings.turret7Interval[Settings.turretLevel[7]];
		}
		
		Enemy e = game.GetNearestEnemy();
		if (e != null)
		{	
			// Ground enemies are aimed 0.4 above their transform and air enemies 0.4 below it.
			float yOffset = 0.4f;
			if (e.GetRoute() == Enemy.Route.AIR)
			{
				yOffset = -0.4f;
			}
			
			
			Vector2 ePos = new Vector2(e.GetXInSeconds(0),e.transform.position.y+yOffset);
			
			float angle = (float)AVMathFunctions.AngleBetweenTwoPoints(body.transform.position, ePos);
			// Same one-degree step toward angle as a rate limit, but here negative values are not
			// wrapped; the rotation below still uses angle directly.
			float prev = prevAng;
			if (prev > angle)
			{
				prev-=1f;
				if (prev < angle)
				{
					prev = angle;
				}
			}
			else if (prev < angle)
			{
				prev+=1f;
				if (prev > angle)
				{
					prev = angle;
				}
			}
			body.transform.localRotation = Quaternion.Euler(new Vector3(0f,0f,angle));
			prevAng = prev;
		}
	}
	
	void Shoot()
	{
		Enemy e = game.GetNearestEnemy();
		if (e != null)
		{	
			GameObject rocketObj = (GameObject)GameObject.Instantiate(rocketPrefab);
			rocketObj.transform.parent = body.transform;
			rocketObj.transform.localPosition = new Vector3(-0.944f,0.06f,0f);
			rocketObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
			
			float time = 1f;
			
			// The enemy's x is predicted one second ahead, matching the one-second tween, and its
			// y is taken from its center.
			Vector2 ePos = new Vector2(e.GetXInSeconds(time),e.center.transform.position.y);
			
			double angle = AVMathFunctions.AngleBetweenTwoPoints(rocketObj.transform.position, ePos);
			
			StartCoroutine(Boom(rocketObj.GetComponent<tk2dSprite>(), time, e));
			
			Hashtable h = new Hashtable();
			h.Add("x",ePos.x);
			h.Add("y",ePos.y);
			h.Add("time",time);
			iTween.MoveTo(rocketObj,h);
			
			// boom is the turret's own launch animation, separate from the explosion at impact.
			boom.gameObject.SetActive(true);
			boom.Play();
		}
	}
	
	
	IEnumerator Boom(tk2dSprite rocket, float time, Enemy e)
	{
		float timeRemaining = time;
		
		while (timeRemaining > 0)
		{
			if (!Game.IsPaused())
			{
				timeRemaining-=Time.deltaTime;
			}
			// Health is checked every frame, even while paused, so a target that dies mid-flight
			// cancels the hit.
			if (e.GetHealth() <= 0)
			{
				Destroy(rocket.gameObject);
				yield break;
			}
			yield return new WaitForEndOfFrame();
		}
		
		//////	MAKE EXPLOSION
		GameObject explosion = (GameObject)GameObject.Instantiate(explosionPrefab);
		// The position is set in world space after parenting, so the explosion appears exactly
		// where the rocket stopped.
		explosion.transform.parent = transform;
		explosion.transform.position = rocket.transform.position;
		explosion.SetActive(true);
		explosion.transform.localScale = new Vector3(1,1,1);
		explosion.transform.localRotation = Quaternion.Euler(new Vector3(0f,0f,0f));
		explosion.GetComponent<tk2dSpriteAnimator>().Play();
		StartCoroutine(RemoveExplosion(explosion));
		
		
		Destroy(rocket.gameObject);
		
		e.Shoot(Settings.turretDamage[7][Settings.turretLevel[7]]);
		
	}
	
	IEnumerator RemoveExplosion(GameObject explosion)
	{
		// Two seconds counted only while unpaused.
		float timeRemaining = 2f;
		
		while (timeRemaining > 0)
		{
			if (!Game.IsPaused())
			{
				timeRemaining-=Time.deltaTime;
			}
			yield return new WaitForEndOfFrame();
		}
		Destroy(explosion);
		yield break;
	}
	
}
