using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using AVSharedScripts;
using UnityEngine;
using Xunit;

namespace Tests
{
	// Menus and progress: daily reward, map, level complete, saving; Settings and Waves.
	public class ProgressTests
	{
		[Fact]
		public void DailyRewardIsPaidOnceADayAlsoAfterARestart()
		{
			using (Play p = new Play())
			{
				Assert.Contains("Menu/dailyReward/rewardText: 500", p.Show());
				p.Run("tap Menu/dailyReward/claimBtn", "tap Menu/title/startBtn", "tap Menu/map/unlockGUN2");
				Assert.Contains("Menu/shop/moneyText: 500", p.Show());
				Assert.Equal(DateTime.Today, DateTime.FromBinary(Settings.lastDailyReward).Date);
				p.Run("tap Menu/shop/backBtn", "tap Menu/map/backBtn");
				Assert.StartsWith("screens: title\n", p.Show());
				p.Restart();
				Assert.StartsWith("screens: title\n", p.Show());
			}
		}

		// The marks of a shown button: "back currentBack" (the current level), "back lockSprite", "bossBack lockSprite" ...
		static string Marks(Play p, string button)
		{
			string line = p.Show().Split('\n').First(l => l.StartsWith("  " + button + " at "));
			return line.Contains("[") ? line.Substring(line.IndexOf('[') + 1).TrimEnd(']') : string.Empty;
		}

		static int Count(Play p, string printed)
		{
			return p.console.ToString().Split(new[] { printed }, StringSplitOptions.None).Length - 1;
		}

		[Fact]
		public void MapOpensALevelWhenTheOneBeforeIsCompleted()
		{
			AVFacebook.Instance.LogOut();
			using (Play p = new Play())
			{
				p.Run("tap Menu/dailyReward/claimBtn", "tap Menu/title/startBtn", "escape", "tap Menu/title/startBtn");
				Assert.Equal("back currentBack", Marks(p, "Menu/map/level1"));
				Assert.Equal("back lockSprite", Marks(p, "Menu/map/level2"));
				Assert.Equal("bossBack lockSprite", Marks(p, "Menu/map/level20"));
				Assert.Equal("bossBack lockSprite", Marks(p, "Menu/map/level100"));
				p.Run("tap Menu/map/level2", "tap Menu/map/unlockJEEP1");
				Assert.True(p.Shown("Menu/shop/jeepTab"));
				p.Run("tap Menu/shop/backBtn", "tap Menu/map/level1");
				Assert.True(p.Shown("Game"));
				Assert.Equal(1, Count(p, "[Analytics] page Game"));
				Assert.Equal(0, Settings.level);

				p.WinLevel();
				p.Run("tap Menu/levelComplete/continueBtn", "tap Menu/shop/backBtn");
				Assert.Equal("back", Marks(p, "Menu/map/level1"));
				Assert.Equal("back currentBack", Marks(p, "Menu/map/level2"));
				Assert.Equal("back lockSprite", Marks(p, "Menu/map/level3"));
				p.Run("tap Menu/map/level2");
				Assert.Equal(2, Count(p, "[Analytics] page Game"));
				Assert.Equal(1, Settings.level);
			}
		}

		[Fact]
		public void LevelCompleteShowsWhatOpenedAndTheStatsThenTheShop()
		{
			using (Play p = new Play())
			{
				p.StartLevel(1);
				p.PlayUntil(() => p.Shown("Game/unlockCircle"));
				Assert.Matches(@"Game/unlockCircle/mover at \d+ \d+ \[unlockJEEP1\]", p.Show());
				p.Run("wait 1");
				Assert.True(p.Shown("Game/unlockCircle/unlockText"));
				Vector3 at = p.scene.gameCamera.WorldToScreenPoint(p.Find("Game/unlockCircle/mover").transform.position);
				p.Run("touch " + at.x + " " + at.y);
				Assert.False(p.Shown("Game/unlockCircle"));

				p.WinLevel();
				string shown = p.Show();
				Assert.Contains("Menu/levelComplete/kills: " + Settings.statKills + "\n", shown);
				Assert.Contains("Menu/levelComplete/accuracy: " + 100 * Settings.statHits / (Settings.statHits + Settings.statMiss) + "%", shown);
				Assert.Contains("Menu/levelComplete/money: " + Settings.statMoney + "\n", shown);
				Assert.Contains("Menu/levelComplete/xp: " + Settings.statXP + "\n", shown);
				Assert.True(Settings.statMoney > 0 && Settings.statXP > 0);
				Assert.Equal(2, Settings.record[0]);
				Assert.True(Settings.completedTutorial);
				Assert.True(p.Shown("Menu/achievements/achievementPopup"));
				p.Run("tap Menu/levelComplete/continueBtn");
				Assert.True(p.Shown("Menu/shop"));
				Assert.Equal(1, Count(p, "[AdMob] show interstitial") + Count(p, "[HouseAds] interstitial"));
			}
		}

		// A player who has completed the levels before `level` and owns the MG42 at its top level: quits and starts again.
		static Play Veteran(int level)
		{
			Play p = new Play();
			p.Run("tap Menu/dailyReward/claimBtn");
			for (int i = 0; i < level - 1; i++) Settings.record[i] = 2;
			Settings.completedTutorial = Settings.completedUpgradeTutorial = true;
			Settings.gunLevel[7] = Settings.gunCost[7].Length - 1;
			Settings.currentGun = 7;
			Settings.Save();
			p.Restart();
			p.Run("tap Menu/title/startBtn");
			return p;
		}

		[Fact]
		public void RatePromptOnceFromLevel7AndEveryThirdInterstitialIsTheHouseAd()
		{
			using (Play p = Veteran(7))
			{
				p.Run("tap Menu/map/level6");
				p.WinLevel();
				Assert.False(p.Shown("Menu/rate1"));
				p.Run("tap Menu/levelComplete/continueBtn", "tap Menu/shop/backBtn", "tap Menu/map/level7");
				p.WinLevel();
				Assert.True(p.Shown("Menu/rate1"));
				p.Run("tap Menu/rate1/close");
				for (int i = 0; i < 2; i++)
				{
					p.Run("tap Menu/levelComplete/continueBtn", "tap Menu/shop/backBtn", "tap Menu/map/level7");
					p.WinLevel();
					Assert.False(p.Shown("Menu/rate1"));
				}
				p.Run("wait 0.1");
				Assert.Equal(2, Count(p, "[AdMob] show interstitial"));
				Assert.Equal(1, Count(p, "[HouseAds] interstitial"));
			}
		}

		// What the player sees of the saved state: glory (achievements, statistics), settings, map and shop.
		static string Progress(Play p)
		{
			return p.Run("tap Menu/title/gloryBtn", "show", "tap Menu/glory/backBtn", "tap Menu/title/settingsBtn", "show", "tap Menu/settings/backBtn",
				"tap Menu/title/startBtn", "show", "tap Menu/map/unlockJEEP1", "show", "tap Menu/shop/gunUpgradesBtn", "show", "tap Menu/shop/backBtn", "escape");
		}

		[Fact]
		public void QuitAndStartAgainBringsBackMoneyXPGearRecordsTutorialsAchievementsAndSettings()
		{
			AVFacebook.Instance.LogOut();
			using (Play p = new Play())
			{
				p.StartLevel(1);
				p.WinLevel();
				p.Run("tap Menu/levelComplete/continueBtn", "tap Menu/shop/gunTab/buyBtn", "tap Menu/shop/jeepUpgradesBtn", "tap Menu/shop/jeepTab/buyBtn",
					"tap Menu/shop/backBtn", "escape", "tap Menu/title/settingsBtn", "tap Menu/settings/langRight", "tap Menu/settings/sfxMute", "tap Menu/settings/backBtn");
				while (p.Shown("Menu/achievements/achievementPopup")) p.Run("tap Menu/achievements/achievementPopup/dismissBtn");
				string before = Progress(p);
				p.Restart();
				Assert.Equal(before, Progress(p));
				Assert.Equal(new[] { 1, 0 }, new[] { Settings.gunLevel[0], Settings.turretLevel[0] });
				Assert.Contains("Menu/settings/sfxVolume 0.00", before);
				Assert.Contains("Menu/map/level2 at 640 310 [back currentBack]", before);
			}
		}

		// Everything that is progress or a setting (Settings.Save writes it, Load reads it back).
		static readonly string[] saved = ("money exp level health startHealth maxHealth repairKit deaths language sfx musicVolume currentGun " +
			"currentTurret currentAirSupport currentDropItem gunLevel turretLevel henchLevel dropLevel dropCount record completedTutorial " +
			"completedAirTutorial completedBarrelTutorial completedShieldTutorial completedUpgradeTutorial shownMG42 unlockedRockets rated " +
			"dropTutorialed achievementCompleted claimedInvite lastDailyReward totalEnemyKills totalCivilianKills fireTruckKills " +
			"oiilTankerKills boxesDestroyed bulletsFired bulletsHit totalGold totalExp levelsNoDamage levelsWith100Acc " +
			"levelsWithoutShooting grenadeOnlyLevels dropsUsed distanceTraveled").Split(' ');

		// Gives every saved value its own value for k (language stays a language).
		static void SetSaved(int k)
		{
			for (int i = 0; i < saved.Length; i++)
			{
				FieldInfo f = typeof(Settings).GetField(saved[i]);
				object v = f.GetValue(null);
				if (v is int) v = saved[i] == "language" ? k % 2 : 100 * k + i;
				else if (v is float) v = k + i / 4f;
				else if (v is long) v = 1000000L * k + i;
				else if (v is bool) v = k == 1;
				else if (v is int[]) v = ((int[])v).Select((x, j) => 100 * k + i + j).ToArray();
				else v = ((bool[])v).Select((x, j) => (j + k) % 2 == 0).ToArray();
				f.SetValue(null, v);
			}
		}

		static string Saved()
		{
			return string.Join("; ", saved.Select(n => typeof(Settings).GetField(n).GetValue(null))
				.Select(v => v is IEnumerable ? string.Join(",", ((IEnumerable)v).Cast<object>()) : v.ToString()));
		}

		[Fact]
		public void SettingsLoadGivesBackEverySavedValueAndANewPlayersWhereNoneIsSaved()
		{
			using (Play p = new Play())
			{
				// A save holding only the money: the rest is a new player's.
				string newPlayer = Saved();
				SetSaved(2);
				PlayerPrefs.DeleteAll();
				PlayerPrefs.SetInt("money", 7);
				p.Restart();
				Assert.Equal("7" + newPlayer.Substring(1), Saved());
				SetSaved(1);
				Settings.Save();
				string values = Saved();
				SetSaved(2);
				p.Restart();
				Assert.Equal(values, Saved());
			}
		}

		static void Lengths(int length, params Array[] tables)
		{
			Assert.All(tables, t => Assert.Equal(length, t.Length));
		}

		[Fact]
		public void WavesAndTablesHoldEveryIndexTheGameReads()
		{
			using (Play p = new Play())
			{
				Game game = p.scene.game;
				Assert.Equal(Settings.record.Length, Waves.waves.Length);
				Lengths(Waves.waves.Length / 20, game.bossPrefabs, game.parallaxManager);
				Assert.True(Waves.waves[0].Length >= 4);
				for (int level = 0; level < Waves.waves.Length; level++)
				{
					Assert.True(level % 20 != 19 || Waves.waves[level].Length == 1, "boss level " + (level + 1));
					Assert.All(Waves.waves[level], w => Assert.True(w.Length > 0 && w.All(e => e >= 0 && e < game.enemyPrefabs.Length), "level " + (level + 1)));
				}

				// A row for every item; a value for every level it reaches (a drop item: one more than its upgrades).
				Lengths(Settings.gunLevel.Length, Settings.gunCost, Settings.gunDamage, Settings.clipSize, Settings.gunReload, Settings.gunRate,
					Settings.gunLevelUnlock, Settings.gunXPCost);
				Lengths(Settings.turretLevel.Length, Settings.turretCost, Settings.turretDamage, Settings.turretLevelUnlock, Settings.turretXPCost);
				Lengths(Settings.henchLevel.Length, Settings.henchCost, Settings.henchDamage, Settings.henchTime, Settings.henchCooldown,
					Settings.henchLevelUnlock, Settings.henchXPCost);
				Lengths(Settings.dropLevel.Length, Settings.dropCost, Settings.dropUpgradeCost, Settings.dropDamage, Settings.dropTime,
					Settings.dropLevelUnlock, Settings.dropXPCost);
				Lengths(Settings.henchLevel.Length - 2, game.airSupport);
				for (int i = 0; i < Settings.gunLevel.Length; i++) Lengths(Settings.gunCost[i].Length, Settings.gunDamage[i], Settings.clipSize[i], Settings.gunReload[i]);
				for (int i = 0; i < Settings.turretLevel.Length; i++) Lengths(Settings.turretCost[i].Length, Settings.turretDamage[i]);
				for (int i = 0; i < Settings.henchLevel.Length; i++) Lengths(Settings.henchCost[i].Length, Settings.henchDamage[i], Settings.henchTime[i], Settings.henchCooldown[i]);
				for (int i = 0; i < Settings.dropLevel.Length; i++) Lengths(Settings.dropUpgradeCost[i].Length + 1, Settings.dropDamage[i], Settings.dropTime[i]);
				float[][] intervals = { Settings.turret1Interval, Settings.turret2Interval, Settings.turret3Interval, Settings.turret4Interval, Settings.turret5Interval };
				for (int i = 0; i < intervals.Length; i++) Lengths(Settings.turretCost[i + 1].Length, intervals[i]);
				Lengths(Settings.turretCost[7].Length, Settings.turret7Interval);
				Lengths(Settings.turretCost[8].Length, Settings.turret8Interval);
				Lengths(Settings.henchCost[0].Length, Settings.defender1Interval);
				Lengths(Settings.henchCost[1].Length, Settings.defender2Interval);
				// The level that opens an item is one the map holds.
				Assert.All(Settings.gunLevelUnlock.Concat(Settings.turretLevelUnlock).Concat(Settings.henchLevelUnlock).Concat(Settings.dropLevelUnlock),
					l => Assert.InRange(l, 0, Settings.record.Length - 1));
			}
		}
	}
}
