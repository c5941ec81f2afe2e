// Stand-in for 2D Toolkit (tk2d): sprites, clipped sprites, text meshes, sprite animators, the tk2d camera and the UI
// items and scroll areas, with the members the game's scripts call. No art: a sprite is its name and colour only.
using System;
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name = string.Empty;
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dSprite : MonoBehaviour
{
	public Color color = Color.white;
	tk2dSpriteDefinition current = new tk2dSpriteDefinition();

	public tk2dSpriteDefinition CurrentSprite { get { return current; } }
	public void SetSprite(string name) { current = new tk2dSpriteDefinition { name = name }; }
}

public class tk2dClippedSprite : tk2dSprite
{
	public Rect ClipRect = new Rect(0, 0, 1, 1);
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
	string shown = string.Empty;

	// The mesh grows with the text (a tenth of a unit a letter), as anchors beside texts read it.
	public string text
	{
		get { return shown; }
		set
		{
			shown = value ?? string.Empty;
			GetComponent<MeshRenderer>().size = new Vector3(0.1f * shown.Length, 0.2f, 0);
		}
	}
}

// Play runs a clip for clipLength seconds; the default clip (Play()) answers to any name. Plays on enable;
// a disabled animator doesn't advance.
public class tk2dSpriteAnimator : Behaviour
{
	const float clipLength = 0.5f;
	string clip;
	float remaining;

	void OnEnable()
	{
		Play();
	}
	public void Play() { Play(null); }
	public void Play(string name)
	{
		clip = name;
		remaining = clipLength;
	}
	public bool IsPlaying(string name) { return remaining > 0 && (clip == null || clip == name); }
	internal override void Tick() { remaining -= Time.deltaTime; }
}

// The half-extents of what the camera on the same object shows.
public class tk2dCamera : MonoBehaviour
{
	public Rect ScreenExtents
	{
		get
		{
			Camera cam = GetComponent<Camera>();
			return new Rect(-cam.HalfWidth, -cam.orthographicSize, cam.HalfWidth * 2, cam.orthographicSize * 2);
		}
	}
}

// A tap on the item raises OnClick (the start program taps items by their object's path).
[RequireComponent(typeof(BoxCollider))]
public class tk2dUIItem : MonoBehaviour
{
	public event Action OnClick;

	public void Click()
	{
		if (OnClick != null && gameObject.activeInHierarchy) Engine.Guard(OnClick, this, "OnClick");
	}
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public float VisibleAreaLength;
	public float Value;

	public void SetScrollPercentWithoutEvent(float percent) { Value = percent; }
}
