/*
 * Picks a random reward on spawn and applies it to Settings at once, then floats upward, fades and
 * destroys itself.
 */
using UnityEngine;

public class BoxReward : MonoBehaviour {

	public tk2dSprite[] sprites;
	public GameObject coin200Reward;
	public GameObject coin500Reward;
	public GameObject grenadeReward;
	public GameObject repairReward;

	private float alpha = 1.5f;

	private void Start() {
		// Integer Random.Range gives 0 to 99, so 200 coins is 35%, 500 coins is 25%, a grenade is
		// 25%, and a 1000 repair capped at maxHealth is 15%.
		float r = Random.Range (0, 100);
		if (r < 35) {
			coin200Reward.SetActive(true);
			Settings.money += 200;
		}else if (r < 60) {
			coin500Reward.SetActive(true);
			Settings.money += 500;
		}else if (r < 85) {
			grenadeReward.SetActive(true);
			Settings.dropCount[0]++;
		}else {
			repairReward.SetActive(true);
			Settings.health += 1000;
			if (Settings.health > Settings.maxHealth) {
				Settings.health  = Settings.maxHealth;
			}
		}
	}

	private void Update() {
		transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y + Time.deltaTime, transform.localPosition.z);
		// Alpha starts at 1.5, so the sprites stay opaque for about half a second and then fade
		// over one second. Every sprite copies sprites[0]'s color.
		alpha -= Time.deltaTime;
		if (alpha < 1) {
			Color c = sprites[0].color;
			c.a = alpha;
			for (int i=0; i < sprites.Length; i++) {
				sprites[i].color = c;
			}
			if (alpha < 0) {
				Destroy(this.gameObject);
			}
		}
 	}
}
