/*
 * Fires a salvo of homing-style rockets at up to three of the nearest enemies on a level-based
 * interval. Each rocket follows a three-point spline from the launcher, through a point up and to
 * the left, to the enemy's position predicted one second ahead, while iTween tilts it toward ±30
 * degrees. MoveRocket advances the rocket along the spline on unpaused frames. On arrival it
 * spawns an explosion, destroys the rocket, damages the enemy and later removes the explosion.
 */
using UnityEngine;
using System.Collections;

public class Turret8 : Turret {

	public Game game;
	
	public GameObject rocketPrefab;
	private float prevAng;
	
	public tk2dSpriteAnimator boom;
	public GameObject explosionPrefab;
	
	private float toNextShot;
	
	public override void MyUpdate () {
		toNextShot -= Time.deltaTime;
		if (toNextShot < 0f)
		{
			Shoot();
			toNextShot = Settings.turret8Interval[Settings.turretLevel[8]];
		}
	}
	
	void OnEnable () {
		RocketRocket[] rockets = GetComponentsInChildren<RocketRocket>();
		for (int i=0; i < rockets.Length; i++)
		{
			Destroy(rockets[i].gameObject);
		}
	}
	
	void Shoot()
	{
		
		bool shotOne = false;
		
		// Entries may be null and are skipped; the boom animation plays only if at least one
		// rocket launched.
		Enemy[] enemies = game.GetNearestEnemies(3);
		
		for (int i=0; i < enemies.Length; i++)
		{
			Enemy e = enemies[i];
			
			if (e != null)
			{	
				GameObject rocketObj = (GameObject)GameObject.Instantiate(rocketPrefab);
				rocketObj.transform.parent = transform;
				rocketObj.transform.localPosition = new Vector3(-0.628f,0.66f,0f);
				rocketObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
				
				float time = 1f;
				
				Vector2 ePos = new Vector2(e.GetXInSeconds(time),e.center.transform.position.y);
				
				// This world rotation of -20 degrees replaces the zero local rotation set just
				// above.
				rocketObj.transform.rotation = Quaternion.Euler(new Vector3(0f,0f,-20f));
				
				Vector3[] points = new Vector3[3];
				points[0] = rocketObj.transform.position;
				
				// The middle control point lies one unit left of and one unit above the launch
				// point, which bends the path into an arc.
				points[1] = new Vector3(points[0].x-1f,points[0].y+1f,points[0].z);
				
				// The target point uses the turret's z, so the path stays in the turret's plane.
				points[2] = new Vector3(ePos.x,ePos.y,transform.position.z);
				
				Hashtable h = new Hashtable();
				if (e.GetRoute() == Enemy.Route.AIR)
				{
					// Air targets tilt to -30 degrees and ground targets to 30, over five seconds;
					// the rocket is destroyed after its one-second flight, before this turn
					// finishes.
					h.Add("z",-30);					
				}
				else
				{
					h.Add("z",30);
				}
				h.Add("time",time*5);
				iTween.RotateTo(rocketObj,h);
				
				StartCoroutine(MoveRocket(rocketObj,points, time, e));
				
				shotOne = true;
			}
		}
		
		if (shotOne)
		{
			boom.gameObject.SetActive(true);
			boom.Play();
		}
	}
	
	IEnumerator MoveRocket(GameObject rocket, Vector3[] positions, float totalTime, Enemy e)
	{
		float time = 0f;
		
		// time is a 0..1 fraction of the flight; with totalTime 1 at 60 fps it grows by about 1/60
		// per frame. The yield comes first, so the rocket first moves on the next frame.
		while (time < 1f)
		{
			yield return new WaitForEndOfFrame();
			if (!Game.IsPaused())
			{
				time += Time.deltaTime/totalTime;
				rocket.transform.position = Spline.Interp(positions,time, EasingType.Cubic, true, false);
			}
		}
		
		//////	MAKE EXPLOSION
		GameObject explosion = (GameObject)GameObject.Instantiate(explosionPrefab);
		explosion.transform.parent = transform;
		explosion.transform.position = rocket.transform.position;
		explosion.SetActive(true);
		explosion.transform.localScale = new Vector3(1,1,1);
		explosion.transform.localRotation = Quaternion.Euler(new Vector3(0f,0f,0f));
		explosion.GetComponent<tk2dSpriteAnimator>().Play();
				
		Destroy(rocket.gameObject);
		// Damage is applied on arrival, using turret index 8 and its level.
		e.Shoot(Settings.turretDamage[8][Settings.turretLevel[8]]);
		
		// The explosion stays through two unpaused seconds and then a further two seconds of
		// WaitForSeconds before it is destroyed.
		float timeRemaining = 2f;
		
		while (timeRemaining > 0)
		{
			if (!Game.IsPaused())
			{
				timeRemaining-=Time.deltaTime;
			}
			yield return new WaitForEndOfFrame();
		}
		
		yield return new WaitForSeconds(2);
		Destroy(explosion);
		yield break;
	}
}
