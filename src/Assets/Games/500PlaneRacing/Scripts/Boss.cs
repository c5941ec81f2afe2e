/*
 * Base for boss enemies: it places the boss past the left edge and switches to the second reward
 * table once the level has a record. On its first frame on screen it plays the boss sound and
 * halves the music volume for two seconds.
 */
using UnityEngine;
using System.Collections;

public abstract class Boss : Enemy  {

	bool playedSound;
	// Use this for initialization
	void Start () {
		// Integer Random.Range(0, 100) returns 0 to 99, so x lands between -8.5 and -9.49.
		transform.localPosition = new Vector3 ( - 8.5f - Random.Range (0, 100) / 100.0f, 0 , transform.localPosition.z);
		transform.localScale = new Vector3 ( 1, 1, 0.1f);
	}

	protected override void CheckValues() {
		if (Settings.record [Settings.level] != -1) {
			// The index -enemyID-1 maps a boss ID of -3 to slot 2.
			myExpValue = EnemyStats.bossExp2[-enemyID-1];
			myValue = EnemyStats.bossValue2[-enemyID-1];
		}
	}

	public override void MyUpdate() {
		base.MyUpdate();
		if (!playedSound && OnScreen (cam)) {
			// Setting the flag first makes the sound and the music dip happen only once per
			// instance.
			playedSound = true;
			audionController.PlayClip(AudioController.ClipName.BOSS_SOUND);
			audionController.SetMusicVolume(Settings.musicVolume / 2.0f);
			StartCoroutine(ResumeMusic());
		}
	}

	IEnumerator ResumeMusic() {
		yield return new WaitForSeconds(2);
		audionController.SetMusicVolume(Settings.musicVolume);
	}
}
