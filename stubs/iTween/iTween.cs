// Stands in for iTween (tweening library): MoveTo, ScaleTo and RotateTo with the Hashtable keys the game's scripts use
// ("x", "y", "z", "time", "islocal"/"isLocal"). The tween is a component on the target that moves it linearly each frame.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	int kind;	// 0 move, 1 scale, 2 rotate
	bool local;
	Vector3 from, to;
	float time, elapsed;

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, 0, args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, 1, args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, 2, args); }

	static void Launch(GameObject target, int kind, Hashtable args)
	{
		foreach (iTween old in target.GetComponents<iTween>())
			if (old.kind == kind)
			{
				old.enabled = false;
				Destroy(old);
			}
		iTween t = target.AddComponent<iTween>();
		Transform tr = target.transform;
		t.kind = kind;
		t.local = Convert.ToBoolean(args["islocal"] ?? args["isLocal"]);
		t.time = Get(args, "time", 1f);
		t.from = kind == 0 ? (t.local ? tr.localPosition : tr.position) : kind == 1 ? tr.localScale : tr.eulerAngles;
		t.to = new Vector3(Get(args, "x", t.from.x), Get(args, "y", t.from.y), Get(args, "z", t.from.z));
		if (kind == 2)	// turn the short way round
			t.to = new Vector3(t.from.x + Turn(t.from.x, t.to.x), t.from.y + Turn(t.from.y, t.to.y), t.from.z + Turn(t.from.z, t.to.z));
	}

	static float Get(Hashtable args, string key, float current)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : current;
	}

	static float Turn(float a, float b)
	{
		return ((b - a) % 360f + 540f) % 360f - 180f;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Vector3 v = Vector3.Lerp(from, to, t);
		if (kind == 1)
			transform.localScale = v;
		else if (kind == 2)
			transform.eulerAngles = v;
		else if (local)
			transform.localPosition = v;
		else
			transform.position = v;
		if (t >= 1f)
		{
			enabled = false;
			Destroy(this);
		}
	}
}
