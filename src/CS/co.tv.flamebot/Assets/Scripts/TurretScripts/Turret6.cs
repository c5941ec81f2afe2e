/*
 * Draws a continuous beam from the turret to the nearest enemy and deals damage every frame while
 * an enemy exists. The beam's x scale is stretched so that its length matches the enemy's
 * distance, and the beam is hidden when there is no target.
 */
using UnityEngine;

public class Turret6 : Turret
{
	
	public Game game;
	
	public GameObject bolt;
	public GameObject end;

	public override void MyUpdate () {
		Enemy e = game.GetNearestEnemy();
		if (e != null)
		{
			bolt.SetActive(true);
			
			Vector2 ePos = new Vector2(e.center.transform.position.x,e.center.transform.position.y);
			
			float angle = (float)AVMathFunctions.AngleBetweenTwoPoints(bolt.transform.position, ePos);
			bolt.transform.localRotation = Quaternion.Euler(new Vector3(0f,0f,angle));
			
			// Scale is reset before measuring, so if end moves with the bolt, last frame's stretch
			// does not enter boltLength; enemyDistance/boltLength then gives the stretch: 2 units
			// of bolt and an enemy 5 units away give a scale of 2.5.
			bolt.transform.localScale = new Vector3(1,1,1);
			float boltLength = AVMathFunctions.DistanceBetweenPoints(end.transform.position,transform.position);
			float enemyDistance = AVMathFunctions.DistanceBetweenPoints(e.center.transform.position,transform.position);
			bolt.transform.localScale = new Vector3(enemyDistance/boltLength,1,1);
			
			// Per-second damage is multiplied by deltaTime, so the total dealt depends on time
			// spent on target, not on frame rate.
			e.Shoot(Settings.turretDamage[6][Settings.turretLevel[6]]*Time.deltaTime);
			
		}
		else
		{
			bolt.SetActive(false);
		}
	}
}
