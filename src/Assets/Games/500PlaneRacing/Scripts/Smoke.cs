/*
 * Smoke cloud made of four puffs that start at zero scale, grow to full size and drift left on
 * their own linear three-point paths over Settings.smokeTime seconds. The static isActive flag is
 * true from enable until the cloud turns off, and any code can read it without a reference.
 */
using UnityEngine;

public class Smoke : DropItem {

	public GameObject smoke1;
	public GameObject smoke2;
	public GameObject smoke3;
	public GameObject smoke4;

	private float time;

	private Vector3[] s1p = {
		new Vector3 (2.57f, -1.32f, 0),
		new Vector3 (1.15f, -1.02f, 0),
		new Vector3 (-6.85f, -1.02f, 0),
	};
	private Vector3[] s2p = {
		new Vector3 (2.57f, -1.32f, 0),
		new Vector3 (1.85f, -1.55f, 0),
		new Vector3 (-6.15f, -1.55f, 0),
	};
	private Vector3[] s3p = {
		new Vector3 (2.57f, -1.32f, 0),
		new Vector3 (1.19f, -2.15f, 0),
		new Vector3 (-6.89f, -2.15f, 0),
	};
	private Vector3[] s4p = {
		new Vector3 (2.57f, -1.32f, 0),
		new Vector3 (1.14f, -0.099f, 0),
		new Vector3 (-6.89f, -0.099f, 0),
	};

	/// <summary>
	/// Static, so it is shared by every Smoke instance.
	/// </summary>
	public static bool isActive = false;
	void OnEnable() {
		time = 0;
		smoke1.transform.localScale = new Vector3 (0, 0, 1);
		smoke2.transform.localScale = new Vector3 (0, 0, 1);
		smoke3.transform.localScale = new Vector3 (0, 0, 1);
		smoke4.transform.localScale = new Vector3 (0, 0, 1);
		isActive = true;
	}

	void OnDisable() {
		isActive = false;
	}

	void Update () {
		if (Game.IsPaused() == false) {
			Expand (smoke1);
			Expand (smoke2);
			Expand (smoke3);
			Expand (smoke4);
			// time is normalised. With smokeTime 4 it gains a quarter per second and passes 1
			// after four seconds, which turns the cloud off.
			time += Time.deltaTime / (Settings.smokeTime);
			if (time > 1) {
				gameObject.SetActive (false);
				isActive = false;
			}
		}
		// Positions are set even while paused, using the frozen time.
		smoke1.transform.localPosition = Spline.Interp (s1p, time, EasingType.Linear);
		smoke2.transform.localPosition = Spline.Interp (s2p, time, EasingType.Linear);
		smoke3.transform.localPosition = Spline.Interp (s3p, time, EasingType.Linear);
		smoke4.transform.localPosition = Spline.Interp (s4p, time, EasingType.Linear);
	}

	void Expand(GameObject go) {
		if (go.transform.localScale.x < 1) {
			float x = go.transform.localScale.x;
			if (x < 1) {
				// Growth is 4 / slot-4 duration per second, so a duration of 2 s reaches full size
				// in 0.5 s. x is clamped at 1.
				x += Time.deltaTime * 4 / Settings.dropTime[4][Settings.dropLevel[4]];
				if (x > 1) {
					x = 1;
				}
				go.transform.localScale = new Vector3 (x, x, 1);
			}
		}
	}
}
