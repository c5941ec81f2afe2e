using System;
using System.IO;
using System.Linq;
using Start;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	// A game built as the start builds it, with its own save file; runs the player's typed lines.
	public class Play : IDisposable
	{
		/// <summary>
		/// Each game gets its own save file, so tests never read one another's progress; Dispose
		/// deletes it.
		/// </summary>
		public readonly string save = Path.Combine(Path.GetTempPath(), "mafia-test-" + Guid.NewGuid().ToString("N") + ".txt");
		public GameScene scene;
		public StringWriter console = new StringWriter();
		/// <summary>
		/// Taken before the constructor redirects Console, so Dispose can put the real output back.
		/// </summary>
		readonly TextWriter stdout = Console.Out;

		public Play(int seed = 1)
		{
			// Printed lines are kept so tests can count what the game logged. Console and Engine
			// are shared statics, which is why tests run one at a time.
			Console.SetOut(console);
			Restart(seed);
		}

		// Quits (the save stays) and starts the game again.
		public void Restart(int seed = 1)
		{
			// Flushes the old game's prefs so the rebuilt scene loads them. The first build has
			// nothing to flush.
			if (scene != null) PlayerPrefs.Save();
			scene = GameScene.Build(save, seed);
		}

		// Runs typed lines, as the player would type them to the start program; no error in the game's code.
		public string Run(params string[] lines)
		{
			string output = string.Join("\n", lines.Select(l => scene.Run(l)));
			// Checked once after all lines; any logged error fails the test and lists the errors.
			Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
			return output;
		}

		public string Show() { return Run("show"); }

		public GameObject Find(string path) { return scene.Find(path); }

		public string Text(string path) { return Find(path).GetComponent<tk2dTextMesh>().text; }

		public bool Shown(string path)
		{
			GameObject go = scene.Find(path);
			return go != null && go.activeInHierarchy;
		}

		// From a fresh title: the daily reward claimed, then the level played from the map.
		public void StartLevel(int level)
		{
			// A fresh day puts the reward popup over the title, so it is claimed only when shown.
			if (Shown("Menu/dailyReward")) Run("tap Menu/dailyReward/claimBtn");
			Run("tap Menu/title/startBtn", "tap Menu/map/level" + level);
		}

		// Touches a shootable thing where show says to touch it (a shot, when the gun is ready).
		public void ShootAt(Shootable target)
		{
			Vector3 at = scene.gameCamera.WorldToScreenPoint(target.myCollider.transform.position);
			// Show gives touch points a seventh of the screen above the target. On a
			// 700-pixel-high screen the touch lands 100 pixels lower.
			Run("touch " + at.x + " " + (at.y - Screen.height / 7f));
		}

		// Plays on as a player would: shoots the first live enemy, reloads an empty gun, touches the unlock circle
		// away, drops as the drop hint asks, until done() or the time runs out (in game seconds).
		public void PlayUntil(Func<bool> done, float seconds = 600)
		{
			// Measured in game time, which advances only as the typed lines run.
			for (float start = Time.time; !done() && Time.time - start < seconds; )
			{
				Shootable enemy = scene.game.gameObject.activeSelf ? scene.game.GetEnemies().FirstOrDefault(s => s is Enemy && s.GetHealth() > 0) : null;
				// The order sets priority: unlock circle, then drop, then reload, then shooting,
				// else a short wait.
				if (Shown("Game/unlockCircle/mover"))
				{
					Vector3 at = scene.gameCamera.WorldToScreenPoint(Find("Game/unlockCircle/mover").transform.position);
					Run("touch " + at.x + " " + at.y);
				}
				else if (scene.hud.ammoTxt.text.StartsWith("0/") && Shown("Menu/HUD/pressForGrenade")) Run("tap Menu/HUD/dropBtn");
				else if (scene.hud.ammoTxt.text.StartsWith("0/") && Shown("Menu/HUD/reloadBtn")) Run("tap Menu/HUD/reloadBtn");
				else if (enemy != null) ShootAt(enemy);
				else Run("wait 0.1");
			}
			// Checked again because the loop also ends on timeout; the failure message includes
			// the current screen.
			Assert.True(done(), "not done after " + seconds + " s:\n" + Show());
		}

		public void WinLevel() { PlayUntil(() => Shown("Menu/levelComplete")); }

		public void Dispose()
		{
			Console.SetOut(stdout);
			Engine.Reset();
			File.Delete(save);
		}
	}
}
