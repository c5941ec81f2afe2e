/*
 * Holder that shows its box, plays the barrel1 animation and registers the box as shootable on
 * enable. It hides itself once the animation leaves that state or the box is shot.
 */
using UnityEngine;

public class WoodenBox : MonoBehaviour {

	public Box box;
	public Game game;

	private void OnEnable() {
		box.gameObject.SetActive (true);
		box.animator.Play ("barrel1");
		game.AddShootable (box);
	}

	void Update() {
		if (!box.animator.GetCurrentAnimatorStateInfo(0).IsName("barrel1")) {
			box.gameObject.SetActive(false);
			game.RemoveShootable(box);
		}
		if (!box.gameObject.activeSelf) {
			// The box is removed again even if the check above already removed it.
			game.RemoveShootable(box);
			gameObject.SetActive(false);
		}
	}
}
