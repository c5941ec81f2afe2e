// Stand-in for the Unity engine's object model (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, coroutines and the attributes the game's scripts carry. The frame loop is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object compares equal to null, as in Unity.
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }

		// Removes the object at the end of the frame.
		public static void Destroy(Object o)
		{
			if (!IsNull(o)) Engine.destroyQueue.Add(o);
		}

		// Clones a GameObject, or the GameObject of a component, with its children, components and field values;
		// references that point inside the original point inside the clone.
		public static Object Instantiate(Object original)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Clone(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = source.transform.position;
			copy.transform.localRotation = source.transform.rotation;
			foreach (Object o in map.Values)
			{
				if (o is Component && !(o is Transform)) Remap((Component)o, map);
			}
			Engine.roots.Add(copy);
			if (copy.activeSelf) Engine.Activate(copy);
			return map[original];
		}

		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.layer = source.layer;
			copy.activeSelf = source.activeSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			Transform t = copy.transform;
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			if (parent != null)
			{
				t.parentTransform = parent;
				parent.children.Add(t);
			}
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				// MemberwiseClone copies every field, private ones too, and leaves lists and
				// arrays of non-Object values shared with the original. Unity copies only
				// serialized fields and gives the clone its own collections.
				Component cc = (Component)c.MemberwiseClone();
				cc.ResetForClone(copy);
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children) Clone(child.gameObject, t, map);
			return copy;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					Object target;
					if (v is Delegate) f.SetValue(c, null);
					else if (v is Object && map.TryGetValue((Object)v, out target)) f.SetValue(c, target);
					else if (v is Object[])
					{
						Array array = (Array)((Array)v).Clone();
						for (int i = 0; i < array.Length; i++)
						{
							Object e = (Object)array.GetValue(i);
							if (!ReferenceEquals(e, null) && map.TryGetValue(e, out target)) array.SetValue(target, i);
						}
						f.SetValue(c, array);
					}
				}
			}
		}

		// The active scene's components of that type (enabled or not), in an array of that type.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Component> found = new List<Component>();
			foreach (GameObject root in Engine.roots.ToArray())
			{
				if (root.activeInHierarchy) Engine.Collect(root, type, found, false);
			}
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result[i] = found[i];
			return result;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		Transform ownTransform;
		public int layer;
		public bool activeSelf { get; internal set; }

		public GameObject(string name) : this(name, true) { Engine.roots.Add(this); }
		internal GameObject(string name, bool registered)
		{
			this.name = name;
			activeSelf = true;
			ownTransform = new Transform();
			ownTransform.SetOwner(this);
			components.Add(ownTransform);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy); }
		}

		// Runs OnEnable/OnDisable of the components whose object becomes active/inactive in the hierarchy.
		public void SetActive(bool value)
		{
			if (activeSelf == value || destroyed) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy) Engine.Activate(this);
			else if (was && !activeInHierarchy) Engine.Deactivate(this);
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			}
			return null;
		}
		public T[] GetComponents<T>() where T : class
		{
			return components.FindAll(c => c is T && !c.destroyed).ConvertAll(c => c as T).ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<Component> found = new List<Component>();
			if (activeInHierarchy) Engine.Collect(this, typeof(T), found, false);
			return found.ConvertAll(c => c as T).ToArray();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		// Brings the components the type requires; on an active object Awake and OnEnable run at once.
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type needed in require.types)
				{
					if (needed != null && GetComponent(needed) == null) AddComponent(needed);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.SetOwner(this);
			components.Add(c);
			if (activeInHierarchy) Engine.Wake(c);
			return c;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
	}

	public class Component : Object
	{
		GameObject owner;
		internal void SetOwner(GameObject go) { owner = go; }
		internal virtual void ResetForClone(GameObject go) { owner = go; destroyed = false; }

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return owner.GetComponentsInChildren<T>(); }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		// awoken: Awake ran; live: OnEnable ran and OnDisable has not since; started: Start ran.
		internal bool awoken, live, started;
		internal override void ResetForClone(GameObject go) { base.ResetForClone(go); awoken = live = started = false; }

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (value && gameObject.activeInHierarchy && awoken) Engine.Wake(this);
				else if (!value) Engine.Disable(this);
			}
		}

		// The engine's own components advance here each frame while enabled.
		internal virtual void Tick() { }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Engine.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in Engine.coroutines)
			{
				if (c.routine == routine) c.done = true;
			}
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal float resumeAt;
		internal int stepFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal void Step()
		{
			stepFrame = Engine.frameCount;
			if (!Engine.Guard(() => { done = !routine.MoveNext(); }, owner, "coroutine")) done = true;
			if (!done && routine.Current is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)routine.Current).seconds;
		}
	}

	public sealed class WaitForEndOfFrame { }
	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// Keeps the world position, rotation and scale, as Unity does.
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				bool was = gameObject.activeInHierarchy;
				if (parentTransform != null) parentTransform.children.Remove(this);
				else Engine.roots.Remove(gameObject);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				else Engine.roots.Add(gameObject);
				position = p;
				rotation = r;
				localScale = parentTransform == null ? s : Divide(s, parentTransform.lossyScale);
				bool now = gameObject.activeInHierarchy;
				if (!was && now) Engine.Activate(gameObject);
				else if (was && !now) Engine.Deactivate(gameObject);
			}
		}

		public int childCount { get { return children.Count; } }
		/// <summary>
		/// Matches direct children by exact name only; Unity's Find also takes a path such as a/b
		/// down through grandchildren.
		/// </summary>
		public Transform Find(string name) { return children.Find(c => c.name == name); }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.WorldPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.LocalPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		// A point given in this transform's space, in world space.
		internal Vector3 WorldPoint(Vector3 p)
		{
			Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentTransform == null ? inParent : parentTransform.WorldPoint(inParent);
		}
		internal Vector3 LocalPoint(Vector3 world)
		{
			Vector3 inParent = parentTransform == null ? world : parentTransform.LocalPoint(world);
			return Divide(Quaternion.Inverse(localRotation) * (inParent - localPosition), localScale);
		}
		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type[] types;
		public RequireComponent(Type type) { types = new Type[] { type }; }
		/// <summary>
		/// Only one- and two-type forms exist here; Unity also has a three-type form.
		/// </summary>
		public RequireComponent(Type type, Type type2) { types = new Type[] { type, type2 }; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}
