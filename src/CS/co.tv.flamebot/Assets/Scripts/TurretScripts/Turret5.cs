/*
 * Fires timed flame shots at the nearest enemy and turns its body to face that enemy on every
 * update. MyUpdate counts toNextShot down and calls Shoot, which spawns a flame under body and
 * tweens it to where the enemy is predicted to be after 0.8 seconds. Shoot then starts FadeOut,
 * which waits, fades the flame sprite out, destroys it and only then damages the enemy captured at
 * launch. The waits inside FadeOut advance only while the game is not paused.
 */
using UnityEngine;
using System.Collections;

public class Turret5 : Turret
{

	public GameObject flamePrefab;
	public GameObject body;
	public Game game;
	
	private float toNextShot;
	private float prevAng;
	
	public AudioController audioController;
	
	/// <summary>
	/// Removes any leftover LazerLazer children. Coroutines started by this component stop when it
	/// is disabled, so flames from an interrupted FadeOut would otherwise never be destroyed.
	/// </summary>
	void OnEnable () {
		LazerLazer[] flames = GetComponentsInChildren<LazerLazer>();
		for (int i=0; i < flames.Length; i++)
		{
			Destroy(flames[i].gameObject);
		}
	}
	
	public override void MyUpdate () {
		// toNextShot starts at zero, so the first call fires at once; later waits come from the
		// interval table indexed by this turret's level.
		toNextShot -= Time.deltaTime;
		if (toNextShot < 0f)
		{
			Shoot();
			toNextShot = Settings.turret5Interval[Settings.turretLevel[5]];
		}
		
		Enemy e = game.GetNearestEnemy();
		if (e != null)
		{	
			// Aims at the enemy's current x (zero seconds ahead) and the y of its center.
			Vector2 ePos = new Vector2(e.GetXInSeconds(0),e.center.transform.position.y);
			
			float angle = (float)AVMathFunctions.AngleBetweenTwoPoints(body.transform.position, ePos);
			
			float prev = prevAng;
			// Negative angles are wrapped into 0..360 (for example, -30 becomes 330), then prev
			// steps one degree toward angle and snaps to it instead of overshooting: prev 330 with
			// angle 330.4 gives 330.4.
			if (prev < 0f)
			{
				prev += 360;
			}
			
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
			
			// The body rotation is set from angle itself; the stepped value is only stored in
			// prevAng.
			body.transform.localRotation = Quaternion.Euler(new Vector3(0f,0f,angle));
			prevAng = prev;
		}
	}
	
	void Shoot()
	{
		Enemy e = game.GetNearestEnemy();

		if (e != null)
		{	
			GameObject flameObj = (GameObject)GameObject.Instantiate(flamePrefab);
			flameObj.transform.parent = body.transform;
			flameObj.transform.localPosition = new Vector3(-0.63f,0.016f,0f);
			flameObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
			
			// time is both the tween duration and the prediction horizon, so the flame heads for
			// where the enemy should be when it arrives.
			float time = 0.8f;
			
			audioController.PlayClip(AudioController.ClipName.lazer);
			
			Vector2 ePos = new Vector2(e.GetXInSeconds(time),e.center.transform.position.y);
			
			double angle = AVMathFunctions.AngleBetweenTwoPoints(flameObj.transform.position, ePos);
			
			
			// Passing the enemy lets FadeOut apply damage after the flame is gone rather than now.
			StartCoroutine(FadeOut(flameObj.GetComponent<tk2dSprite>(), time, true, e));
			
			Hashtable h = new Hashtable();
			h.Add("x",ePos.x);
			h.Add("y",ePos.y);
			h.Add("time",time);
			iTween.MoveTo(flameObj,h);
			
			h = new Hashtable();
			h.Add("x",1);
			h.Add("y",1);
			h.Add("time",time);
			iTween.ScaleTo(flameObj,h);
	
			
		}	
	}

	
	
	IEnumerator FadeOut(tk2dSprite flame, float totalTime, bool hurt, Enemy en)
	{
		// For the 0.8 second shot this waits 0.3 seconds, then fades alpha at 3 per second (about
		// 0.33 seconds), so damage lands roughly 0.63 seconds after launch.
		float timeRemaining = totalTime-0.5f;
		
		while (timeRemaining > 0)
		{
			if (!Game.IsPaused())
			{
				timeRemaining-=Time.deltaTime;
			}
			yield return new WaitForEndOfFrame();
		}
		
		float alpha = 1f;
		while (alpha > 0)
		{
			if (!Game.IsPaused())
			{
				alpha-=Time.deltaTime*3;

				Color c = flame.color;
				c.a = alpha;
				flame.color = c;
			}
			yield return new WaitForEndOfFrame();
		}
		
		Destroy(flame.gameObject);
		
		if (hurt)
		{
			// Damage is looked up by turret index 5 and the current level of that turret.
			en.Shoot(Settings.turretDamage[5][Settings.turretLevel[5]]);
		}
	}
	
	
}
