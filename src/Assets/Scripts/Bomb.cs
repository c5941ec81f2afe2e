/*
 * Flies a projectile along a quadratic Bézier curve from its spawn point to the truck over one
 * second of unpaused time. It then spawns an explosion there, deals its damage to the player
 * through Game and destroys itself.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {

	Vector3 startPoint;
	Vector3 target;
	Vector3 control;
	
	float time;
	
	public GameObject explosionPrefab;

	Game game;
	float damage;

	public void Setup(Game game, Vector3 start, float damage) {
		this.startPoint = start;
		Vector2 target = game.GetTruckPosition();
		this.target = target;
		this.target.z = start.z;

		// The control point sits at the target's x, halfway between start and target in height.
		this.control = new Vector3(target.x, (this.target.y + this.startPoint.y) / 2.0f, start.z);

		this.game = game;
		this.damage = damage;
	}

	void Update () {
		if (!Game.IsPaused()) {
			time += Time.deltaTime;
			Vector3 pos = QuadBez.Interp(startPoint, target, control, time);
			transform.position = new Vector3 (pos.x, pos.y, transform.position.z);
			if (time >= 1.0f) {
				GameObject expl = (GameObject)Instantiate (explosionPrefab);
				expl.transform.parent = transform.parent;
				expl.transform.position = transform.position;
				game.ShootPlayer (damage);
				Destroy (gameObject);
			}
		}
	}
}
