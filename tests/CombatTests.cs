/*
 * Drives whole levels through Play, a scripted session that runs commands such as "wait", "touch",
 * "tap" and "escape", and checks combat through the Settings counters, the HUD texts and the
 * game's enemy and civilian lists. Level marks the earlier levels as completed in Settings.record
 * and then starts the level. Spawn clones a prefab at the origin, so a test can call Shoot on one
 * enemy or civilian without playing a level. Game's private levelXP field and SpawnInnocent method
 * are reached by reflection. Each test opens its Play in a using block, so the session is disposed
 * when the test ends.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
	// Playing a level, shooting and reloading, civilians, the box, the tutorial; then the rules they rest on.
	public class CombatTests
	{
		/// <summary>
		/// Reflection flags for Game's non-public instance members that these tests read or call:
		/// the levelXP field and the SpawnInnocent method.
		/// </summary>
		const BindingFlags PRIVATE = BindingFlags.NonPublic | BindingFlags.Instance;

		/// <summary>
		/// Reads Game's private levelXP by reflection. The unboxing cast needs the field to exist
		/// and to be a float, and throws otherwise.
		/// </summary>
		static float LevelXP(Game game) { return (float)typeof(Game).GetField("levelXP", PRIVATE).GetValue(game); }

		// Opens the levels before `level` on the map (as if completed) and starts it.
		static Play Level(int level, int seed = 1)
		{
			// The seed goes to Play; the civilian and box tests pick their seed through this
			// parameter.
			Play p = new Play(seed);
			// Settings.record is indexed from zero, so level n's entry is record[n - 1]. For level
			// 21 this writes 2 into record[0] through record[19], and leaves the started level's
			// own entry as it was.
			for (int i = 0; i < level - 1; i++) Settings.record[i] = 2;
			p.StartLevel(level);
			return p;
		}

		/// <summary>
		/// Instantiate returns an Object, hence the cast back to T. The clone is placed at the
		/// origin, which the enemy test below shows is on screen, so its shots count.
		/// </summary>
		static T Spawn<T>(T prefab) where T : Component
		{
			T clone = (T)Object.Instantiate(prefab);
			clone.transform.position = Vector3.zero;
			return clone;
		}

		/// <summary>
		/// The first level of four stretches, each paired with the lane object its waves drive
		/// into. After 16 seconds with no touch, the ammo is still full, the truck has been hit,
		/// and the first civilian is gone while others remain.
		/// </summary>
		[Theory]
		[InlineData(1, "groundLanes")]
		[InlineData(21, "airLanes")]
		[InlineData(61, "boatLanes")]
		[InlineData(81, "railLanes")]
		public void LevelWavesDriveIntoTheirLanesAndShootTheTruckWhileCiviliansPass(int level, string lanes)
		{
			using (Play p = Level(level))
			{
				// Taken before any time passes. The later null check relies on Unity's overloaded
				// ==, which reports a destroyed object as null.
				Shootable civilian = p.scene.game.innocents[0];
				p.Run("wait 16");
				string shown = p.Show();
				Assert.Contains("Menu/HUD/ammoTxt: 8/8", shown);
				Assert.Contains("Menu/HUD/healthTxt: ", shown);
				// The health text starts at "5 000", so any other value means the truck was shot.
				Assert.NotEqual("5 000", p.scene.hud.healthTxt.text);
				Assert.NotEmpty(p.Find("Game/" + lanes).GetComponentsInChildren<Enemy>());
				Assert.True(civilian == null, "the first civilian has passed");
				Assert.NotEmpty(p.scene.game.innocents);
			}
		}

		[Fact]
		public void ShotsHitOrMissThenTheEmptyGunReloads()
		{
			using (Play p = Level(1))
			{
				p.Run("wait 11");
				// After 11 seconds the first enemy of level 1 must be a Biker with 24 health;
				// otherwise the cast and the damage check below fail.
				Enemy biker = p.scene.game.GetFirstEnemy();
				int money = Settings.money;
				p.ShootAt(biker);
				p.Run("wait 0.3");
				// One shot takes the damage of gun 0 at level 0 off the biker's 24 and shows its
				// health bar.
				Assert.Equal(24 - Settings.gunDamage[0][0], biker.health);
				Assert.True(biker.healthBar.gameObject.activeSelf);
				Assert.Equal("7/8", p.scene.hud.ammoTxt.text);
				p.ShootAt(biker);
				p.Run("wait 0.3");
				p.ShootAt(biker);
				p.Run("wait 0.3");
				Assert.True(((Biker)biker).exploding.gameObject.activeSelf);
				// The third hit kills it: 10 money and 1 XP, and the counters read 3 fired, 3 hit
				// and 0 missed.
				Assert.Equal(money + 10, Settings.money);
				Assert.Equal(1, LevelXP(p.scene.game));
				Assert.Equal(new[] { 3, 3, 0 }, new[] { Settings.bulletsFired, Settings.bulletsHit, Settings.statMiss });
				// Touches at (640, 600) hit nothing, so the five bullets left count as misses:
				// fired 3 + 5 = 8, hit stays 3, misses 5.
				for (int i = 0; i < 5; i++) p.Run("touch 640 600", "wait 0.3");
				Assert.Equal(new[] { 8, 3, 5 }, new[] { Settings.bulletsFired, Settings.bulletsHit, Settings.statMiss });
				Assert.Equal("0/8", p.scene.hud.ammoTxt.text);
				Assert.True(p.Shown("Menu/HUD/reloadWarning"));
				// As soon as the reload starts the ammo text reads 8/8 and the warning hides, yet
				// the touch made during the reload spends no bullet.
				p.Run("tap Menu/HUD/reloadBtn", "touch 640 600", "wait 0.1");
				Assert.Equal("8/8", p.scene.hud.ammoTxt.text);
				Assert.False(p.Shown("Menu/HUD/reloadWarning"));
				// Waiting out GetReloadTime ends the reload, and only then does a touch spend a
				// bullet.
				p.Run("wait " + p.scene.game.gun.GetReloadTime(), "touch 640 600", "wait 0.1");
				Assert.Equal("7/8", p.scene.hud.ammoTxt.text);
			}
		}

		// A touch held on the road fires at the gun's own rate (the shop's shots a second).
		[Fact]
		public void AHeldTouchFiresAtTheGunsRate()
		{
			// Guns 1 and 7 at level 0, each run in its own Play.
			foreach (int gun in new[] { 1, 7 })
			{
				using (Play p = new Play())
				{
					Settings.record[0] = 2;
					Settings.completedTutorial = true;
					Settings.gunLevel[gun] = 0;
					Settings.currentGun = gun;
					p.StartLevel(2);
					// The assertion treats the 60 touch steps as two seconds. For a rate of 5
					// shots a second it accepts 8 to 11 shots.
					for (int i = 0; i < 60; i++) p.Run("touch 640 600");
					Assert.InRange(Settings.bulletsFired, 2 * Settings.gunRate[gun] * 0.8f, 2 * Settings.gunRate[gun] + 1);
				}
			}
		}

// Seeds whose civilians bring that kind early on level 1, while the player waits.
		[Theory]
		[InlineData("Ambulance", 5)]
		[InlineData("Tanker", 11)]
		[InlineData("FireTruck", 8)]
		public void ShootingACivilianPaysAndTriggersItsKind(string kind, int seed)
		{
			// The seed decides which civilians come. The loop waits half a second at a time, for
			// up to 30 seconds, until a civilian of that kind is left of x = 3.
			using (Play p = Level(1, seed))
			{
				Innocent civilian = null;
				for (int i = 0; i < 60 && civilian == null; i++)
				{
					p.Run("wait 0.5");
					// Clones carry the prefab's name plus "(Clone)", so the kind is matched by
					// that name.
					civilian = p.scene.game.innocents.Cast<Innocent>().FirstOrDefault(c => c.name == kind + "(Clone)" && c.center.transform.position.x < 3);
				}
				Assert.NotNull(civilian);
				// Health is set to 3000 so the ambulance's heal can be measured. The check allows
				// up to 50 health lost to enemy fire in the same step.
				Settings.health = 3000;
				int money = Settings.money, kills = Settings.totalCivilianKills;
				// The live enemies on screen at the moment of the shot. On the Tanker row each of
				// them must lose at least the grenade's level-0 drop damage, and there must be at
				// least one.
				List<Enemy> enemies = p.scene.game.enemies.OfType<Enemy>().Where(e => e.health > 0 && e.OnScreen(p.scene.game.tk2dCam)).ToList();
				p.ShootAt(civilian);
				Assert.True(civilian.health <= 0);
				// At least, not exactly, because the tanker's blast can kill enemies that also
				// pay.
				Assert.True(Settings.money >= money + civilian.myValue);
				Assert.True(Settings.totalCivilianKills >= kills + 1);
				if (kind == "Ambulance") Assert.True(Settings.health > 3000 + Settings.ambulanceHealthValue - 50);
				if (kind == "Tanker") Assert.All(enemies, e => Assert.True(e.health <= e.maxHealth - Settings.dropDamage[0][0]));
				if (kind == "Tanker") Assert.NotEmpty(enemies);
				// Only the fire truck leaves the molotov fire shown.
				Assert.Equal(kind == "FireTruck", p.Shown("Game/molotovFire"));
			}
		}

		// The reward is drawn when it appears: the generator set to the seed right before the shot picks it.
		[Theory]
		[InlineData(0, "grenadeReward", 0, 1, 0)]
		[InlineData(1, "coin200Reward", 200, 0, 0)]
		[InlineData(7, "coin500Reward", 500, 0, 0)]
		[InlineData(6, "repairReward", 0, 0, 1000)]
		public void ShootingTheDroppedBoxGivesItsReward(int seed, string reward, int money, int grenades, int health)
		{
			// Seed 2 brings a box drop on level 1. The loop waits up to 15 seconds for it, then
			// half a second more before the shot.
			using (Play p = Level(1, 2))
			{
				for (int i = 0; i < 30 && !p.Shown("Game/boxDrop"); i++) p.Run("wait 0.5");
				p.Run("wait 0.5");
				Settings.health = 3000;
				int before = Settings.money, grenadesBefore = Settings.dropCount[0];
				UnityEngine.Random.seed = seed;
				p.ShootAt(p.scene.game.GetEnemies().OfType<Box>().Single());
				p.Run("wait 0.1");
				// Exactly one BoxReward must exist. The child named after the reward is the only
				// one the row checks for being shown.
				BoxReward shown = (BoxReward)Object.FindObjectsOfType(typeof(BoxReward)).Single();
				Assert.True(shown.transform.Find(reward).gameObject.activeSelf);
				Assert.Equal(before + money, Settings.money);
				Assert.Equal(grenadesBefore + grenades, Settings.dropCount[0]);
				// The repair reward adds 1000 to the 3000 set before the shot. Up to 20 may be
				// lost to enemy fire in the 0.1 seconds.
				Assert.InRange(Settings.health, 3000 + health - 20, 3000 + health);
			}
		}

		[Fact]
		public void TheTutorialShowsShootReloadBoxGrenadeAndCivilianHintsInThatOrder()
		{
			string[] hints = { "tapToShoot", "pressToReload", "boxTutorial", "pressForGrenade", "civilianTutorial" };
			List<string> seen = new List<string>();
			using (Play p = new Play())
			{
				// Quitting during a hint (here the reload hint, then the civilian hint) starts the tutorial again
				// on the retry, with none of the last try's hints and with its reload button.
				p.StartLevel(1);
				// Eight shots empty the 8-bullet gun, which brings up the reload hint.
				for (int i = 0; i < 8; i++) p.Run("wait 0.3", "touch 640 600");
				p.Run("wait 0.1");
				Assert.True(p.Shown("Menu/HUD/pressToReload"));
				// Quit from the pause screen, then start level 1 again from the map; the 1.5
				// seconds let the level begin.
				p.Run("escape", "tap Menu/HUD/pauseScreen/quitBtn", "tap Menu/map/level1", "wait 1.5");
				p.PlayUntil(() =>
				{
					// A hint is added only the first time it is seen, so seen keeps the order of
					// first appearance, which is compared with hints at the end.
					seen.AddRange(hints.Where(h => !seen.Contains(h) && p.Shown("Menu/HUD/" + h)));
					// The drop button is tapped whenever the grenade hint shows, so the tutorial
					// goes on to the civilian hint.
					if (p.Shown("Menu/HUD/pressForGrenade")) p.Run("tap Menu/HUD/dropBtn");
					// Stops at the civilian hint. If the level completes without it, the final
					// order check fails.
					return seen.Contains("civilianTutorial") || p.Shown("Menu/levelComplete");
				});
				p.Run("escape", "tap Menu/HUD/pauseScreen/quitBtn", "tap Menu/map/level1", "wait 1.5");
				Assert.True(p.Shown("Menu/HUD/tapToShoot"));
				Assert.False(p.Shown("Menu/HUD/civilianTutorial"));
			}
			Assert.Equal(hints, seen);
		}

		// Enemy.Shoot: ignored off screen; the health bar; the half-death once, as the health falls past half; death pays once.
		[Fact]
		public void EnemyShotOffScreenIsIgnoredHalfDeathComesOnceAndDeathPaysOnce()
		{
			using (Play p = new Play())
			{
				Game game = p.scene.game;
				// enemyPrefabs[19] is a BrownTrain with 650 health. SetUp and SetAudio are called
				// by hand because no wave spawned it.
				BrownTrain train = (BrownTrain)Spawn(game.enemyPrefabs[19]);
				train.SetUp(game);
				train.SetAudio(null, game.tk2dCam);
				// At x = -50 the train is off screen, so the shot leaves its health at 650.
				train.transform.position = new Vector3(-50, 0, 0);
				train.Shoot(100);
				Assert.Equal(650, train.health);
				train.transform.position = Vector3.zero;
				train.Shoot(100);
				// The bar width is health over max health: 550 / 650 ≈ 0.846, compared to three
				// places.
				Assert.Equal(550f / 650, train.healthBar.sprite.ClipRect.width, 3);
				Assert.True(train.back.gameObject.activeSelf);
				// 300 more takes the health to 250, below half of 650 (325): the half-death hides
				// the back while the bar stays shown.
				train.Shoot(300);
				Assert.False(train.back.gameObject.activeSelf);
				Assert.True(train.healthBar.gameObject.activeSelf);
				// The back is shown again and the train shot to 150, below half once more; the
				// back stays shown afterwards, so the half-death does not come twice.
				train.back.gameObject.SetActive(true);
				train.Shoot(100);
				int money = Settings.money, kills = Settings.totalEnemyKills, levelKills = Settings.statEnemyKills;
				// The first 200 kills the train; the second shot on the dead train must not pay
				// again.
				train.Shoot(200);
				train.Shoot(200);
				Assert.True(train.back.gameObject.activeSelf);
				Assert.True(train.exploding.gameObject.activeSelf);
				Assert.False(train.healthBar.gameObject.activeSelf);
				// Money, both kill counters and the XP each rise by exactly one kill's worth.
				Assert.Equal(money + EnemyStats.value[19], Settings.money);
				Assert.Equal(kills + 1, Settings.totalEnemyKills);
				Assert.Equal(levelKills + 1, Settings.statEnemyKills);
				Assert.Equal(EnemyStats.exp[19], LevelXP(game));
			}
		}

		// A replayed level (recorded) pays an enemy the same; a boss pays its second value and XP. A one-shot kill
		// also plays the half-death.
		[Theory]
		[InlineData(-1, 50 + 10000, 1 + 10000)]
		[InlineData(2, 50 + 2500, 1 + 200)]
		public void KillsPayAsTheLevelsRecordSays(int record, int money, int xp)
		{
			using (Play p = new Play())
			{
				Game game = p.scene.game;
				// Level 99 either has no record (-1) or is completed (2). The rows add the train's
				// pay to the boss's: unrecorded, 50 + 10000 money and 1 + 10000 XP; completed, 50
				// + 2500 and 1 + 200, with the train's part unchanged.
				Settings.level = 99;
				Settings.record[99] = record;
				int before = Settings.money;
				Enemy[] enemies = { Spawn(game.enemyPrefabs[19]), Spawn(game.bossPrefabs[4]) };
				foreach (Enemy enemy in enemies)
				{
					enemy.SetUp(game);
					enemy.SetAudio(null, game.tk2dCam);
					enemy.Shoot(100000);
				}
				Assert.Equal(before + money, Settings.money);
				Assert.Equal(xp, LevelXP(game));
				// The boss was killed by a single 100000 shot, yet its back is hidden, so the
				// half-death still played.
				Assert.False(((ArmouredTrain)enemies[1]).back.gameObject.activeSelf);
			}
		}

		// Innocent.Shoot: the tutorial level's civilians die in one shot; a hit shows the bar; the kill pays once.
		[Theory]
		[InlineData(0, 5)]
		[InlineData(1, 56)]
		public void CivilianShotShowsItsBarAndItsDeathPaysOnce(int level, int health)
		{
			using (Play p = new Play())
			{
				// On level 0 the bus has 5 health, on level 1 it has 56. A shot of health - 1
				// leaves it alive at 1 with its bar shown.
				Settings.level = level;
				Bus bus = Spawn(p.scene.game.innocentPrefabs[4].GetComponent<Bus>());
				bus.SetUp(p.scene.game, p.scene.game.innocentStartPos);
				Assert.Equal(health, bus.health);
				bus.Shoot(health - 1);
				Assert.True(bus.healthBar.gameObject.activeSelf);
				int money = Settings.money, kills = Settings.totalCivilianKills, levelKills = Settings.statKills, levelMoney = Settings.statMoney;
				// The first 10 kills it; the second must not pay again.
				bus.Shoot(10);
				bus.Shoot(10);
				Assert.False(bus.healthBar.gameObject.activeSelf);
				Assert.True(bus.exploding.gameObject.activeSelf);
				Assert.Equal(money + EnemyStats.innocentValue[4], Settings.money);
				Assert.Equal(new[] { kills + 1, levelKills + 1, levelMoney + EnemyStats.innocentValue[4] }, new[] { Settings.totalCivilianKills, Settings.statKills, Settings.statMoney });
			}
		}

		// Nearest: the live enemy furthest right; nearby: by distance to the centre; ground: by x, ground routes only.
		// The boss counts in both (ground only when it drives).
		[Theory]
		[InlineData(20, true)]
		[InlineData(40, false)]
		public void EnemyQueriesFindTheNearestAndTheNearby(int level, bool groundFirst)
		{
			using (Play p = Level(level))
			{
				Game game = p.scene.game;
				p.Run("wait 0.1");
				List<Enemy> wave = game.enemies.OfType<Enemy>().ToList();
				Boss boss = game.GetEnemies().OfType<Boss>().Single();
				// Wave enemies are placed at x = 1, 3, 5, … on y = 2, and the boss at (1, 2).
				for (int i = 0; i < wave.Count; i++) wave[i].transform.position = new Vector3(1 + 2 * i, 2, 0);
				boss.transform.position = new Vector3(1, 2, 0);
				// The rightmost enemy gets 0 health, so the second rightmost must be the nearest.
				wave[wave.Count - 1].health = 0;
				Assert.Same(wave[wave.Count - 2], game.GetNearestEnemy());
				// Around (1, 2.3) with radius 0.5, wave[0] and the boss are 0.3 away and are
				// returned. Around (1, 0) both are 2 away, so nothing is.
				Assert.Equal(new Enemy[] { wave[0], boss }, game.GetNearbyEnemies(new Vector3(1, 2.3f, 0), 0.5f));
				Assert.Empty(game.GetNearbyEnemies(new Vector3(1, 0, 0), 0.5f));
				// (1, -9) is far below y = 2, yet on level 20 wave[0] and the boss are returned
				// because only x is compared. Level 40's enemies and its boss give none.
				Assert.Equal(groundFirst ? new Enemy[] { wave[0], boss } : new Enemy[0], game.GetNearbyGroundEnemies(new Vector3(1, -9, 0), 0.5f));
				// With the list emptied, GetNearestEnemy returns null and does not throw.
				game.enemies.Clear();
				Assert.Null(game.GetNearestEnemy());
			}
		}

		// A finished level's XP is the kills' XP, cut on a replayed level by its stretch of 20.
		[Theory]
		[InlineData(2, -1, 1f)]
		[InlineData(2, 2, 0.8f)]
		[InlineData(22, 2, 0.7f)]
		[InlineData(42, 2, 0.6f)]
		[InlineData(62, 2, 0.5f)]
		[InlineData(82, 2, 0.4f)]
		public void ReplayedLevelsPayLessXP(int level, int record, float factor)
		{
			using (Play p = Level(level))
			{
				// Level only wrote the levels before this one, so this sets the played level's own
				// entry to -1 or 2.
				Settings.record[level - 1] = record;
				tk2dCamera cam = p.scene.game.tk2dCam;
				p.PlayUntil(() =>
				{
					// Each step kills every live on-screen enemy with a 100000 shot, until the
					// level completes.
					foreach (Enemy e in p.scene.game.enemies.OfType<Enemy>().Where(e => e.health > 0 && e.OnScreen(cam)).ToList()) e.Shoot(100000);
					return p.Shown("Menu/levelComplete");
				});
				// The expected XP is one per enemy in the level's waves times the factor,
				// truncated: for example 10 kills at 0.7 give 7.
				int kills = Waves.waves[level - 1].Sum(w => w.Length);
				Assert.Equal((int)(kills * factor), Settings.statXP);
			}
		}

		// The civilian kinds come by their chances (4, 4, 4, 3, 3, 3, 1, 1, 1 of 24); a replayed level sends a green car
		// for the tanker.
		[Theory]
		[InlineData(-1)]
		[InlineData(2)]
		public void CiviliansComeByTheirChances(int record)
		{
			using (Play p = new Play())
			{
				Game game = p.scene.game;
				Settings.record[0] = record;
				// SpawnInnocent is private, so it is invoked 1200 times in a row by reflection,
				// without playing.
				MethodInfo spawn = typeof(Game).GetMethod("SpawnInnocent", PRIVATE);
				for (int i = 0; i < 1200; i++) spawn.Invoke(game, null);
				float[] chances = { 4, 4, 4, 3, 3, 3, 1, 1, 1 };
				// On a replayed level the last kind's share moves to the second kind: 4 + 1 = 5 of
				// 24, with 0 left for index 8.
				if (record != -1) { chances[1] += chances[8]; chances[8] = 0; }
				for (int i = 0; i < chances.Length; i++)
				{
					int count = game.innocents.Count(c => c.name == game.innocentPrefabs[i].name + "(Clone)");
					// Each kind must fall within 0.02 of its expected fraction. For 4 of 24, about
					// 0.167, that means 176 to 224 of the 1200.
					Assert.InRange(count / 1200f, chances[i] / 24 - 0.02f, chances[i] / 24 + 0.02f);
				}
			}
		}
	}
}
