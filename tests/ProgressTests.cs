/*
 * Checks progress that lasts across screens and restarts: the daily reward, which map levels open,
 * what the level-complete screen reports, the rate prompt and interstitial counts, and the save.
 * Marks reads a map button's marks from show output, Count counts console lines, Veteran builds a
 * saved player with cleared levels and a top-level MG42, and Progress captures several screens so
 * they can be compared before and after Restart.
 */
using System;
using System.Linq;
using AVSharedScripts;
using UnityEngine;
using Xunit;

namespace Tests
{
	// Menus and progress: daily reward, map, level complete, saving.
	public class ProgressTests
	{
		[Fact]
		public void DailyRewardIsPaidOnceADayAlsoAfterARestart()
		{
			using (Play p = new Play())
			{
				// A fresh save offers 500, and after the claim that is all the money the shop
				// shows.
				Assert.Contains("Menu/dailyReward/rewardText: 500", p.Show());
				p.Run("tap Menu/dailyReward/claimBtn", "tap Menu/title/startBtn", "tap Menu/map/unlockGUN2");
				Assert.Contains("Menu/shop/moneyText: 500", p.Show());
				// The claim time is kept as a DateTime binary, and its date must be today.
				Assert.Equal(DateTime.Today, DateTime.FromBinary(Settings.lastDailyReward).Date);
				p.Run("tap Menu/shop/backBtn", "tap Menu/map/backBtn");
				Assert.StartsWith("screens: title\n", p.Show());
				// After a restart on the same day only the title shows, with no reward popup.
				p.Restart();
				Assert.StartsWith("screens: title\n", p.Show());
			}
		}

		// The marks of a shown button: "back currentBack" (the current level), "back lockSprite", "bossBack lockSprite" ...
		static string Marks(Play p, string button)
		{
			// Show lists each element as two spaces, its path, " at ", its point, then marks in
			// brackets; the first matching line is used, and one without brackets gives an empty
			// string.
			string line = p.Show().Split('\n').First(l => l.StartsWith("  " + button + " at "));
			return line.Contains("[") ? line.Substring(line.IndexOf('[') + 1).TrimEnd(']') : string.Empty;
		}

		static int Count(Play p, string printed)
		{
			// Splitting on the printed text gives one more piece than there are matches: "a X b X"
			// splits into 3, so 2.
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
				// Settings.level counts from 0, so level1 is 0 and level2 is 1.
				Assert.Equal(0, Settings.level);

				p.WinLevel();
				p.Run("tap Menu/levelComplete/continueBtn", "tap Menu/shop/backBtn");
				// After a win the completed level loses currentBack, and the next one gains it and
				// loses its lock.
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
				// Play stops at the unlock circle, whose mover must be marked with the item it
				// opens.
				p.PlayUntil(() => p.Shown("Game/unlockCircle"));
				Assert.Matches(@"Game/unlockCircle/mover at \d+ \d+ \[unlockJEEP1\]", p.Show());
				// After one second the unlock text shows; touching the mover at its screen point
				// then removes the circle.
				p.Run("wait 1");
				Assert.True(p.Shown("Game/unlockCircle/unlockText"));
				Vector3 at = p.scene.gameCamera.WorldToScreenPoint(p.Find("Game/unlockCircle/mover").transform.position);
				p.Run("touch " + at.x + " " + at.y);
				Assert.False(p.Shown("Game/unlockCircle"));

				p.WinLevel();
				string shown = p.Show();
				Assert.Contains("Menu/levelComplete/kills: " + Settings.statKills + "\n", shown);
				// Accuracy here is integer division: 9 hits and 3 misses give 100 * 9 / 12 = 75%.
				Assert.Contains("Menu/levelComplete/accuracy: " + 100 * Settings.statHits / (Settings.statHits + Settings.statMiss) + "%", shown);
				Assert.Contains("Menu/levelComplete/money: " + Settings.statMoney + "\n", shown);
				Assert.Contains("Menu/levelComplete/xp: " + Settings.statXP + "\n", shown);
				Assert.True(Settings.statMoney > 0 && Settings.statXP > 0);
				Assert.Equal(2, Settings.record[0]);
				Assert.True(Settings.completedTutorial);
				Assert.True(p.Shown("Menu/achievements/achievementPopup"));
				p.Run("tap Menu/levelComplete/continueBtn");
				Assert.True(p.Shown("Menu/shop"));
				// Exactly one interstitial must be shown on continue, from the ad network or the
				// house ads.
				Assert.Equal(1, Count(p, "[AdMob] show interstitial") + Count(p, "[HouseAds] interstitial"));
			}
		}

		// A player who has completed the levels before `level` and owns the MG42 at its top level: quits and starts again.
		static Play Veteran(int level)
		{
			Play p = new Play();
			p.Run("tap Menu/dailyReward/claimBtn");
			// Entries 0 to level - 2 are set to 2, the record of a completed level, so every level
			// before level is done.
			for (int i = 0; i < level - 1; i++) Settings.record[i] = 2;
			Settings.completedTutorial = Settings.completedUpgradeTutorial = true;
			// The MG42 is gun index 7, and its top level is the last index of its cost array.
			Settings.gunLevel[7] = Settings.gunCost[7].Length - 1;
			Settings.currentGun = 7;
			// Saved and restarted so the title and map are built from these values, as for a
			// returning player.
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
				// Level 6 is won first and must not bring the rate prompt.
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
				// Three wins are continued here and the last is not, so three interstitials: two
				// from the ad network and one house ad.
				p.Run("wait 0.1");
				Assert.Equal(2, Count(p, "[AdMob] show interstitial"));
				Assert.Equal(1, Count(p, "[HouseAds] interstitial"));
			}
		}

		// What the player sees of the saved state: glory (achievements, statistics), settings, map and shop.
		static string Progress(Play p)
		{
			// The show output of each step is joined, so any change on glory, settings, map or
			// shop after a restart fails the comparison; escape returns to the title.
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
				// level2 carries currentBack once level 1 is won.
				Assert.Contains("Menu/map/level2 at 640 310 [back currentBack]", before);
			}
		}
	}
}
