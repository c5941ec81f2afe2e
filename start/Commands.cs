/*
 * Drives the game one typed command at a time and reports what is on screen as text. Run splits a
 * line and acts through Find, Engine and the UI items, then advances one frame so the action takes
 * effect; wait advances many frames at the fixed step. Show lists the active screens, texts,
 * buttons, sliders and, during play, the shootable things. Screen positions come from Pixel,
 * through the camera of the top-level part each object sits under.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Start
{
	// The player's actions, one typed line each, and what is on screen.
	public partial class GameScene
	{
		public const float STEP = 1f / 30;

		public void Frame() { Engine.Frame(STEP); }

		public void Wait(float seconds)
		{
			// t starts at half a step so the frame count rounds to the nearest whole frame. 0.1 s
			// runs frames at 1/60, 3/60 and 5/60, three in all; zero or negative seconds run none.
			for (float t = STEP / 2; t < seconds; t += STEP) Frame();
		}

		// An object by its path of names from the scene's root, e.g. "Menu/title/startBtn".
		public GameObject Find(string path)
		{
			Transform t = root.transform;
			foreach (string name in path.Split('/'))
			{
				// Once a name is missing, t stays null, so a bad path returns null instead of
				// throwing.
				t = t == null ? null : t.Find(name);
			}
			return t == null ? null : t.gameObject;
		}

		// tap PATH | touch X Y | escape | wait SECONDS | show. Returns what to tell the player.
		public string Run(string line)
		{
			// Repeated spaces leave no empty words.
			string[] words = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return string.Empty;
			switch (words[0])
			{
				case "tap":
					GameObject button = words.Length > 1 ? Find(words[1]) : null;
					tk2dUIItem item = button == null ? null : button.GetComponent<tk2dUIItem>();
					// A button that exists but is inactive in the hierarchy counts as not shown.
					if (item == null || !button.activeInHierarchy) return "no button shown at " + (words.Length > 1 ? words[1] : "?");
					item.Click();
					Frame();
					return "tapped " + words[1];
				case "touch":
					float x = Number(words, 1), y = Number(words, 2);
					// Missing or unparsable coordinates fall through to the help text.
					if (float.IsNaN(x) || float.IsNaN(y)) goto default;
					Engine.Touch(new Vector2(x, y));
					Frame();
					return "touched " + words[1] + " " + words[2];
				case "escape":
					Engine.PressKey(KeyCode.Escape);
					Frame();
					return "pressed Escape";
				case "wait":
					float seconds = Number(words, 1);
					if (float.IsNaN(seconds)) goto default;
					Wait(seconds);
					return "waited " + words[1] + " s";
				case "show":
					return Show();
				default:
					return "commands: tap PATH, touch X Y, escape, wait SECONDS, show, quit";
			}
		}

		// The number typed at index, or NaN where there is none.
		static float Number(string[] words, int index)
		{
			float n;
			// Invariant culture, so "1.5" parses whatever the machine's locale.
			return words.Length > index && float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out n) ? n : float.NaN;
		}

		// The active screens, each shown text, each shown button (and where it is), the sliders and what can be shot.
		public string Show()
		{
			StringBuilder text = new StringBuilder("screens:");
			foreach (GameObject top in new GameObject[] { menu.gameObject, game.gameObject })
			{
				for (int i = 0; i < top.transform.childCount; i++)
				{
					GameObject screen = top.transform.GetChild(i).gameObject;
					// Only the menu's children are listed by name, skipping its camera, audio and
					// achievements helpers; the game adds just "Game" when it is active.
					if (screen.activeSelf && top == menu.gameObject && Array.IndexOf(new string[] { "camera", "audio", "achievements" }, screen.name) < 0) text.Append(" " + screen.name);
				}
				if (top == game.gameObject && top.activeSelf) text.Append(" Game");
			}
			List<string> texts = new List<string>(), buttons = new List<string>(), sliders = new List<string>();
			foreach (tk2dTextMesh mesh in root.GetComponentsInChildren<tk2dTextMesh>())
			{
				if (mesh.text.Length > 0) texts.Add("  " + Path(mesh.transform) + ": " + mesh.text);
			}
			foreach (tk2dUIItem button in root.GetComponentsInChildren<tk2dUIItem>())
			{
				buttons.Add("  " + Path(button.transform) + " at " + Pixel(button.transform.position, button.transform) + Marks(button.transform));
			}
			foreach (SettingsSlider slider in root.GetComponentsInChildren<SettingsSlider>())
			{
				Vector3 p = slider.transform.position;
				sliders.Add("  " + Path(slider.transform) + " " + slider.Value.ToString("0.00", CultureInfo.InvariantCulture) + " from " +
					Pixel(p + new Vector3(slider.minX, 0, 0), slider.transform) + " to " + Pixel(p + new Vector3(slider.maxX, 0, 0), slider.transform));
			}
			text.Append("\ntexts:\n" + string.Join("\n", texts) + "\nbuttons:\n" + string.Join("\n", buttons));
			if (sliders.Count > 0) text.Append("\nsliders:\n" + string.Join("\n", sliders));
			if (game.gameObject.activeSelf)
			{
				text.Append("\nshootables:");
				// Union drops any shootable found in both lists.
				foreach (Shootable s in game.GetEnemies().Union(game.enemies))
				{
					Vector3 at = gameCamera.WorldToScreenPoint(s.myCollider.transform.position);
					float max = s is Enemy ? ((Enemy)s).maxHealth : s is Innocent ? ((Innocent)s).maxHealth : 1;
					// The touch point is Screen.height / 7 pixels below the shootable's screen
					// point.
					text.Append("\n  " + s.name + " " + (int)Math.Ceiling(s.GetHealth()) + "/" + max + " at " + Pixel(at) +
						" touch " + Pixel(at - new Vector3(0, Screen.height / 7f, 0)) + Marks(s.transform, "healthBar", "exploding"));
				}
			}
			return text.ToString();
		}

		// The plain parts shown on a button (a lock, a current-level mark ...), or the parts of those names that show.
		static string Marks(Transform button, params string[] only)
		{
			List<string> marks = new List<string>();
			for (int i = 0; i < button.childCount; i++)
			{
				GameObject part = button.GetChild(i).gameObject;
				bool plain = part.GetComponent<tk2dTextMesh>() == null && part.GetComponent<tk2dUIItem>() == null && part.transform.childCount == 0;
				// With no names given, a mark is an active child with no text, no button and no
				// children. With names given, only active children of those names count.
				if (part.activeSelf && (only.Length == 0 ? plain : Array.IndexOf(only, part.name) >= 0)) marks.Add(part.name);
			}
			return marks.Count == 0 ? string.Empty : " [" + string.Join(" ", marks) + "]";
		}

		string Path(Transform t)
		{
			string path = t.name;
			// Stops below root, so the path has the form Find expects.
			for (t = t.parent; t != null && t != root.transform; t = t.parent) path = t.name + "/" + path;
			return path;
		}

		// Where a world point shows on screen, through the camera of the part it is in.
		string Pixel(Vector3 world, Transform part)
		{
			while (part.parent != null && part.parent != root.transform) part = part.parent;
			return Pixel((part == game.transform ? gameCamera : menuCamera).WorldToScreenPoint(world));
		}

		static string Pixel(Vector3 pixel)
		{
			// Rounded to whole pixels and written in invariant culture.
			return Math.Round(pixel.x).ToString(CultureInfo.InvariantCulture) + " " + Math.Round(pixel.y).ToString(CultureInfo.InvariantCulture);
		}
	}
}
