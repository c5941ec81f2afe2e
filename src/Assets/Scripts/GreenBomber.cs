/*
 * Maps Enemy callbacks onto a plane that drops bombs, using EnemyStats row 13: speed 3, a shot
 * every 2 s and 240 health. Each shot spawns a Bomb that flies to the truck and deals 32 damage
 * when it lands, rather than at once.
 */
using UnityEngine;
using System.Collections;

public class GreenBomber : Enemy {

	public tk2dSprite riding;
	
	public tk2dSprite exploding;
	public tk2dSprite explosion;
	public GameObject bombPrefab;
	
	private bool isFinished;
	
	protected override void Initialize() {
		transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		transform.localPosition = new Vector3(-1.5f - Random.Range(0, 100) / 100.0f, 0, transform.localPosition.z);
		route = Route.AIR;
		this.enemyID = 13;
		// Adds 0.01 to 1.0 to the stop point, so a target that MyStart reduced to 5.5 becomes 5.51
		// to 6.5.
		targetPosition -= (-1.0f + Random.Range(0, 100) / 100.0f);
	}
	
	public override void TriggerHalfDeath() {
		
	}
	public void MyUpdate() {
		base.MyUpdate ();
	}
	
	protected override void CheckValues() {
		
	}
	public override void TriggerStop() {
		// Enemy calls this before the first shot, so its immediate ShootPlayer call deals 0 and
		// the damage comes from the bomb.
		damage = 0;
	}
	
	public override void TriggerShoot() {
		SpawnBomb();
	}

	void SpawnBomb() {
		GameObject g = ((GameObject)Instantiate (bombPrefab));
		Bomb b = g.GetComponent<Bomb>();
		b.transform.parent = transform.parent;
		b.transform.position = new Vector3(center.transform.position.x, center.transform.position.y, center.transform.position.z + 0.01f);
		b.Setup(game, center.transform.position, EnemyStats.damage[enemyID]);
	}

	public override void TriggerDeath() {
		riding.gameObject.SetActive (false);
		exploding.gameObject.SetActive(true);
		exploding.GetComponent<Animator>().Play("plane explode");
		explosion.gameObject.SetActive(true);
		StartCoroutine(TimeDeath());
	}
	
	IEnumerator TimeDeath() {
		yield return new WaitForSeconds(1.0f);
		isFinished = true;
	}
	
	public override bool IsFinished () {
		return isFinished;
	}
}
