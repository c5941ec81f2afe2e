// Stand-in for the Unity engine's player loop (UnityEngine): the scene's objects, their lifecycle messages, the frame
// loop with coroutines and destroys, and the static services the game's scripts call (Time, Input, Screen,
// Application, Debug, Resources, PlayerPrefs). The start program drives it through Engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static int frameCount;
		static List<Vector2> pendingTouches = new List<Vector2>();
		static List<KeyCode> pendingKeys = new List<KeyCode>();
		static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

		// What went wrong in the game's code, as Unity's console would show it; the frame goes on.
		public static readonly List<string> Errors = new List<string>();
		public static bool QuitRequested { get; internal set; }
		public static bool Verbose;

		// Removes the whole scene and starts time again.
		public static void Reset()
		{
			foreach (GameObject root in roots.ToArray()) DestroyNow(root);
			roots.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			pendingTouches.Clear();
			pendingKeys.Clear();
			Errors.Clear();
			frameCount = 0;
			Time.time = 0;
			QuitRequested = false;
			Input.touches = new Touch[0];
		}

		// A touch at a screen pixel during the next frame.
		public static void Touch(Vector2 pixel) { pendingTouches.Add(pixel); }
		public static void PressKey(KeyCode key) { pendingKeys.Add(key); }

		// One frame: Start of new components, Update, LateUpdate, coroutines, then the destroys.
		public static void Frame(float deltaTime)
		{
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Input.touches = pendingTouches.ConvertAll(p => new Touch { position = p }).ToArray();
			Input.down = new HashSet<KeyCode>(pendingKeys);
			pendingTouches.Clear();
			pendingKeys.Clear();

			List<Component> list = StartNew();
			foreach (Component c in list)
			{
				Behaviour b = (Behaviour)c;
				if (!Live(b)) continue;
				if (b is MonoBehaviour) { if (b.started) Send(b, "Update"); }
				else Guard(b.Tick, b, "Tick");
			}
			foreach (Component c in list)
			{
				if (c is MonoBehaviour && Live((Behaviour)c)) Send((Behaviour)c, "LateUpdate");
			}
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.stepFrame == frameCount) continue;
				if (!Live(co.owner)) { co.done = true; continue; }
				if (co.routine.Current is WaitForSeconds && Time.time < co.resumeAt) continue;
				co.Step();
			}
			coroutines.RemoveAll(co => co.done);
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
			Input.touches = new Touch[0];
			Input.down.Clear();
			// What this frame switched on starts now, before the player's next tap (Unity starts it before input).
			StartNew();
		}

		// Start of the active components not started yet (a Start may switch on more: theirs run too); gives them all.
		static List<Component> StartNew()
		{
			List<Component> list = null;
			for (bool more = true; more; )
			{
				more = false;
				list = new List<Component>();
				foreach (GameObject root in roots.ToArray())
				{
					if (root.activeInHierarchy) Collect(root, typeof(Behaviour), list, false);
				}
				foreach (Component c in list)
				{
					MonoBehaviour m = c as MonoBehaviour;
					if (m != null && !m.started && Live(m))
					{
						m.started = true;
						Send(m, "Start");
						more = true;
					}
				}
			}
			return list;
		}

		static bool Live(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		internal static void Collect(GameObject go, Type type, List<Component> found, bool includeInactive)
		{
			foreach (Component c in go.components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (includeInactive || child.gameObject.activeSelf) Collect(child.gameObject, type, found, includeInactive);
			}
		}

		// The object became active in the hierarchy: Awake (first time) and OnEnable of its components and children's.
		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (go.activeInHierarchy) Wake(c);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
			}
		}

		internal static void Wake(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			if (!b.live && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed)
			{
				b.live = true;
				Send(b, "OnEnable");
			}
		}

		internal static void Disable(Behaviour b)
		{
			if (!b.live) return;
			b.live = false;
			Send(b, "OnDisable");
		}

		// The object became inactive in the hierarchy: OnDisable, and its components' coroutines stop.
		internal static void Deactivate(GameObject go)
		{
			List<Component> found = new List<Component>();
			Collect(go, typeof(Behaviour), found, false);
			foreach (Component c in found) Disable((Behaviour)c);
			StopCoroutines(found);
		}

		static void StopCoroutines(List<Component> owners)
		{
			HashSet<Component> set = new HashSet<Component>(owners);
			foreach (Coroutine co in coroutines)
			{
				if (set.Contains(co.owner)) co.done = true;
			}
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go == null)
			{
				Component c = (Component)o;
				Behaviour b = c as Behaviour;
				if (b != null && b.awoken)
				{
					Disable(b);
					Send(b, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				StopCoroutines(new List<Component> { c });
				return;
			}
			List<Component> found = new List<Component>();
			Collect(go, typeof(Component), found, true);
			if (go.activeInHierarchy) Deactivate(go);
			foreach (Component c in found)
			{
				Behaviour b = c as Behaviour;
				if (b != null && b.awoken) Send(b, "OnDestroy");
			}
			StopCoroutines(found);
			foreach (Component c in found)
			{
				c.destroyed = true;
				c.gameObject.destroyed = true;
			}
			Transform parent = go.transform.parentTransform;
			if (parent != null) parent.children.Remove(go.transform);
			else roots.Remove(go);
		}

		// Calls a Unity message (Awake, Start, Update ...) on a component, found by name in any visibility.
		internal static void Send(Behaviour b, string message)
		{
			Type type = b.GetType();
			string key = type.FullName + "." + message;
			MethodInfo method;
			if (!messages.TryGetValue(key, out method))
			{
				for (Type t = type; method == null && t != typeof(Behaviour); t = t.BaseType)
				{
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				messages[key] = method;
			}
			if (method != null) Guard(() => method.Invoke(b, null), b, message);
		}

		// Runs game code as Unity does: an exception is logged and the frame goes on.
		public static bool Guard(Action action, Object context, string what)
		{
			try
			{
				action();
				return true;
			}
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				LogError(e.GetType().Name + " in " + (ReferenceEquals(context, null) ? "?" : context.GetType().Name) + "." + what + ": " + e.Message + "\n" + e.StackTrace);
				return false;
			}
		}

		internal static void LogError(string message)
		{
			Errors.Add(message);
			Console.Error.WriteLine("[Error] " + message);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is always 1280 by 720 in this stub, unlike Unity, which reports the real
		/// window or device size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static bool showCursor { get; set; }
	}

	public enum SystemLanguage { English }
	public enum NetworkReachability { NotReachable }

	public static class Application
	{
		public static int targetFrameRate { get; set; }
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// Language and reachability are fixed here, English and no network, where Unity reports
		/// the device's own.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }
		public static void Quit() { Engine.QuitRequested = true; }
		/// <summary>
		/// Only prints the address in this stub; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[Browser] open " + url); }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			// Prints only when Engine.Verbose is set, unlike Unity, which logs every message to
			// its console.
			if (Engine.Verbose) Console.Error.WriteLine(message);
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	// Reads the project's own files that ship beside the program in Resources/.
	public static class Resources
	{
		/// <summary>
		/// The type argument is ignored and any file of that name comes back as a TextAsset, where
		/// Unity loads an asset of the asked type; a missing folder throws here, where Unity gives
		/// null.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
			{
				return new TextAsset { name = path, text = File.ReadAllText(file) };
			}
			return null;
		}
	}

	// Keeps its keys in a file whose path is a setting; Save writes the file.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string path;

		public static string file
		{
			get { return path; }
			set
			{
				path = value;
				values = new Dictionary<string, string>();
				if (!File.Exists(path)) return;
				foreach (string line in File.ReadAllLines(path))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
			}
		}

		public static void SetString(string key, string value) { values[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return values.ContainsKey(key) ? values[key] : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static int GetInt(string key, int defaultValue = 0) { return values.ContainsKey(key) ? int.Parse(values[key], CultureInfo.InvariantCulture) : defaultValue; }
		public static void SetFloat(string key, float value) { values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static float GetFloat(string key, float defaultValue = 0) { return values.ContainsKey(key) ? float.Parse(values[key], CultureInfo.InvariantCulture) : defaultValue; }
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in values) lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(path, lines);
		}
	}
}
