// Stand-in for the Unity engine's built-in components (UnityEngine): Animator, AudioSource and AudioClip (no sound
// device: they keep time only), orthographic Camera, box colliders with Physics ray casts, renderers and Gizmos.
using System.Collections.Generic;

namespace UnityEngine
{
	// Play(state) runs that state for its length in stateLengths (else stateLength seconds), then the animator is back
	// in its entry state.
	public class Animator : Behaviour
	{
		public string entryState = "Entry";
		public float stateLength = 0.5f;
		public Dictionary<string, float> stateLengths = new Dictionary<string, float>();
		string state;
		float elapsed, length;

		public void Play(string stateName)
		{
			state = stateName;
			elapsed = 0;
			if (!stateLengths.TryGetValue(stateName, out length)) length = stateLength;
		}
		/// <summary>
		/// The layer argument is ignored here, where Unity reads that layer's state.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo(state ?? entryState); }
		internal override void Tick()
		{
			if (state == null) return;
			elapsed += Time.deltaTime;
			if (elapsed >= length) state = null;
		}
	}

	public struct AnimatorStateInfo
	{
		string state;
		internal AnimatorStateInfo(string state) { this.state = state; }
		/// <summary>
		/// Only the bare state name matches; Unity also accepts the layer-qualified path.
		/// </summary>
		public bool IsName(string name) { return state == name; }
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		float remaining;

		public bool isPlaying { get { return remaining > 0; } }
		public void Play() { remaining = clip == null ? 0 : loop ? float.MaxValue : clip.length; }
		public void Stop() { remaining = 0; }
		public void PlayOneShot(AudioClip shot, float volumeScale)
		{
			if (shot != null && shot.length > remaining) remaining = shot.length;
		}
		internal override void Tick() { remaining -= Time.deltaTime; }
	}

	// Orthographic, looking along +z: screen pixels map through the camera's position and size.
	public class Camera : Behaviour
	{
		/// <summary>
		/// Starts at 3.6 here, where a new Unity camera has size 5.
		/// </summary>
		public float orthographicSize = 3.6f;

		internal float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }
		public Vector3 ScreenToWorldPoint(Vector3 pixel)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (pixel.x / Screen.width * 2 - 1) * HalfWidth, p.y + (pixel.y / Screen.height * 2 - 1) * orthographicSize, p.z + pixel.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 p = transform.position;
			return new Vector3(((world.x - p.x) / HalfWidth + 1) / 2 * Screen.width, ((world.y - p.y) / orthographicSize + 1) / 2 * Screen.height, world.z - p.z);
		}
		public Ray ScreenPointToRay(Vector3 pixel)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(pixel.x, pixel.y, 0));
			return new Ray(origin, new Vector3(0, 0, 1));
		}
	}

	public class Collider : Component
	{
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		/// <summary>
		/// Unlike Unity's BoxCollider, these bounds have no center offset and ignore rotation.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(transform.lossyScale, size);
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	// Ray casts against the box colliders of active objects, nearest hit first.
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			return Raycast(ray, out hit, distance, ~0);
		}
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			List<RaycastHit> hits = Cast(ray, distance, layerMask);
			hit = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			return Cast(ray, distance, layerMask).ToArray();
		}

		static List<RaycastHit> Cast(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t;
				// A ray starting inside a box hits it at 0 here; Unity skips colliders containing
				// the origin.
				if (Enter(ray, c.bounds, out t) && t <= distance)
				{
					hits.Add(new RaycastHit { collider = c, distance = t, point = ray.origin + ray.direction * t });
				}
			}
			// Sorted nearest first here, where Unity gives RaycastAll hits in no set order.
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		// Where the ray enters the box (slab test), at a distance of 0 or more.
		static bool Enter(Ray ray, Bounds b, out float t)
		{
			float near = 0, far = float.MaxValue;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] min = { b.min.x, b.min.y, b.min.z }, max = { b.max.x, b.max.y, b.max.z };
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0)
				{
					if (o[i] < min[i] || o[i] > max[i]) { t = 0; return false; }
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			t = near;
			return near <= far;
		}
	}

	public class Texture2D : Object { }

	public class Material : Object
	{
		public Texture2D mainTexture;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
		// The mesh's size before scale; a text mesh sets it from its text.
		internal Vector3 size = new Vector3(1, 1, 0);
		public Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(transform.lossyScale, size);
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public static class Gizmos
	{
		public static Color color { get; set; }
		/// <summary>
		/// Draws nothing, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
