/*
 * On enable, shows two barrels, starts their animations and registers both as shootable. Each
 * barrel is hidden and unregistered once its animator leaves its named state, and the holder
 * deactivates when both are inactive.
 */
using UnityEngine;

public class ExplosiveBarrels : DropItem {

	public ExplosiveBarrel barrel1;
	public ExplosiveBarrel barrel2;
	public Game game;

	void OnEnable() {
		barrel1.animator.Play ("barrel1");
		barrel1.gameObject.SetActive (true);
		barrel2.animator.Play ("barrel2");
		barrel2.gameObject.SetActive (true);
		game.AddShootable (barrel1);
		game.AddShootable (barrel2);
	}
	
	void Update() {
		if (!barrel1.animator.GetCurrentAnimatorStateInfo(0).IsName("barrel1")) {
			barrel1.gameObject.SetActive(false);
			game.RemoveShootable(barrel1);
		}
		if (!barrel2.animator.GetCurrentAnimatorStateInfo(0).IsName("barrel2")) {
			barrel2.gameObject.SetActive(false);
			game.RemoveShootable(barrel2);
		}
		if (!barrel1.gameObject.activeSelf
		    && !barrel2.gameObject.activeSelf) {
			// Both barrels are removed again here, even if an earlier branch already removed them
			// this frame.
			game.RemoveShootable(barrel1);
			game.RemoveShootable(barrel2);
			gameObject.SetActive(false);
		}
	}
}
