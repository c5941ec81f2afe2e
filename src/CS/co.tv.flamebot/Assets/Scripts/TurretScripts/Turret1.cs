using UnityEngine;

public class Turret1 : Turret {

	public Game game;
	
	public GameObject body;
	
	public tk2dSpriteAnimator boom;
	
	private float toNextShot;
	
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
				e.Shoot(Settings.turretDamage[1][Settings.turretLevel[1]]);
				boom.gameObject.SetActive(true);
				boom.Play();
				toNextShot = Settings.turret1Interval[Settings.turretLevel[1]];
			}
		}
	}
}
