using UnityEngine;

// The machine gun: aims at the nearest enemy and hits it every interval. The cannon, flame thrower and big machine gun
// (Turret2–Turret4) fire the same way from their own rows of the tables.
public class Turret1 : Turret {

	public Game game;
	
	public GameObject body;
	
	public tk2dSpriteAnimator boom;
	
	private float toNextShot;
	
	protected virtual int Position { get { return 1; } }
	
	protected virtual float[] Intervals { get { return Settings.turret1Interval; } }
	
	protected virtual void Fired () {
	}
	
	public override void MyUpdate () {
		toNextShot -= Time.deltaTime;
		
		Enemy e = game.GetNearestEnemy();
		if (e != null)
		{
			Vector2 ePos = new Vector2(e.GetXInSeconds(0),e.center.transform.position.y);
			
			float angle = (float)AVMathFunctions.AngleBetweenTwoPoints(body.transform.position, ePos);
			body.transform.localRotation = Quaternion.Euler(new Vector3(0f,0f,angle));
			
			if (toNextShot < 0f)
			{
				e.Shoot(Settings.turretDamage[Position][Settings.turretLevel[Position]]);
				boom.gameObject.SetActive(true);
				boom.Play();
				Fired();
				toNextShot = Intervals[Settings.turretLevel[Position]];
			}
		}
	}
}
