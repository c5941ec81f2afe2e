/*
 * Plays levels to their ends and checks what follows: boss levels, the lost truck and the repair
 * kit offer, the level failed screen, achievement popups, the rating screens, and the start's
 * scheduled notification. Veteran prepares Settings for a player who has completed the earlier
 * levels, optionally with gun 7 at level 5, before StartLevel or the taps begin. Calls to outside
 * services appear as lines on the Play console, such as "[Facebook] …" or "[Ratings] …", and Count
 * tallies the lines that begin with a given text.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	// Boss levels, level failed and the repair kit offer, achievements (and Gun Nut), rate, more games.
	public class EndingTests
	{
		// A player who has completed the levels before this one (and seen the drop item hint).
		static Play Veteran(int level, bool mg42 = false)
		{
			Play p = new Play();
			for (int i = 0; i < level - 1; i++) Settings.record[i] = 2;
			Settings.completedTutorial = Settings.dropTutorialed[0] = true;
			if (mg42)
			{
				Settings.currentGun = 7;
				Settings.gunLevel[7] = 5;
			}
			return p;
		}


		/// <summary>
		/// Counts console lines by prefix, so a test can check that a service was called exactly
		/// once.
		/// </summary>
		static int Count(Play p, string line) { return p.console.ToString().Split('\n').Count(l => l.StartsWith(line)); }

		[Fact]
		public void BossLevelEndsWhenTheBossDiesWhileItsSupportWaveRepeats()
		{
			using (Play p = Veteran(20))
			{
				p.StartLevel(20);
				p.Run("wait 1");
				// The boss clone is listed in the shown state at 600 of 600 health. The progress
				// bar stays hidden on a boss level.
				Assert.Contains("\n  ArmouredHearse(Clone) 600/600 at", p.Show());
				Assert.False(p.Find("Menu/HUD/progress").activeSelf);
				int supportSeen = 0;
				p.PlayUntil(() =>
				{
					// Records the largest number of enemies alive at any one time while the level
					// runs.
					supportSeen = Math.Max(supportSeen, p.scene.game.enemies.Count);
					return p.Shown("Menu/levelComplete");
				});
				// The support wave (2 enemies) came again and again until the boss died, which paid its 1000.
				Assert.Equal(2, supportSeen);
				// More than 5 kills with only 2 support enemies at a time shows the wave came
				// back. The money text is spaced, as in "5 000", hence the Replace before parsing.
				Assert.True(int.Parse(p.Text("Menu/levelComplete/kills")) > 5);
				Assert.True(int.Parse(p.Text("Menu/levelComplete/money").Replace(" ", "")) > 1000);
				// record[19] is level 20's entry; 2 marks it completed.
				Assert.Equal(2, Settings.record[19]);
			}
		}

		[Theory]
		[InlineData(40, "ArmouredHeli")]
		[InlineData(60, "GoldSedan")]
		[InlineData(80, "ArmouredBoat")]
		[InlineData(100, "ArmouredTrain")]
		public void EachStretchHasItsBossThatDiesAndEndsTheLevel(int level, string boss)
		{
			using (Play p = Veteran(level, true))
			{
				p.StartLevel(level);
				// The level must hold exactly one Boss, and it must be the stretch's own.
				Assert.Equal(boss + "(Clone)", p.scene.game.GetEnemies().OfType<Boss>().Single().name);
				p.WinLevel();
				Assert.Equal(2, Settings.record[level - 1]);
			}
		}

		// Plays on without shooting until the truck's health is 0 and the repair kit offer shows.
		static void LoseTheTruck(Play p)
		{
			// With 30 health the truck falls quickly. The loop waits up to 50 seconds for the
			// repair screen.
			Settings.health = 30;
			p.StartLevel(2);
			for (int i = 0; i < 100 && !p.Shown("Menu/HUD/repairScreen"); i++) p.Run("wait 0.5");
			Assert.Equal("0", p.Text("Menu/HUD/healthTxt"));
		}

		[Fact]
		public void DecliningTheRepairKitExplodesTheTruckAndTheLevelFailedScreenLeadsToTheShop()
		{
			using (Play p = Veteran(2))
			{
				LoseTheTruck(p);
				p.Run("tap Menu/HUD/repairScreen/useBtn");
				Assert.True(p.Shown("Menu/HUD/repairScreen/buyRepairPanel"));
				// The countdown waits while the buy panel is open, and goes on once it is declined.
				p.Run("wait 6", "tap Menu/HUD/repairScreen/buyRepairPanel/no");
				// Six seconds passed with the buy panel open, yet the countdown still reads 5.
				Assert.Equal("5", p.Text("Menu/HUD/repairScreen/timeText"));
				// After 5.2 more seconds the offer closes with Game still shown, and 3.2 seconds
				// later levelFailed is the first listed screen.
				p.Run("wait 5.2");
				Assert.False(p.Shown("Menu/HUD/repairScreen"));
				Assert.True(p.Shown("Game"));
				p.Run("wait 3.2");
				Assert.Equal("screens: levelFailed", p.Show().Split('\n')[0]);
				// Nothing was shot, so every stat reads zero.
				Assert.Equal(new[] { "0", "0%", "0", "0" }, new[] { "kills", "accuracy", "money", "xp" }.Select(t => p.Text("Menu/levelFailed/" + t)));
				Assert.Equal(1, Settings.deaths);
				p.Run("tap Menu/levelFailed/continueBtn");
				Assert.True(p.Shown("Menu/shop"));
			}
		}

		[Theory]
		[InlineData(1, 0, "", 5000, 0)]
		[InlineData(0, 100, "buyYesBtn", 5000, 50)]
		[InlineData(0, 10, "buyYesBtn", 0, 10)]
		public void RepairKitIsUsedOrBoughtForXp(int kits, int exp, string buy, int health, int expLeft)
		{
			using (Play p = Veteran(2))
			{
				// Rows: one kit and no XP restores 5000 health. No kit with 100 XP buys one, which
				// leaves 50 XP, and then uses it. With 10 XP no kit can be bought, so health stays
				// 0 and XP stays 10.
				Settings.repairKit = kits;
				Settings.exp = exp;
				LoseTheTruck(p);
				p.Run("tap Menu/HUD/repairScreen/useBtn");
				if (buy != "")
				{
					p.Run("tap Menu/HUD/repairScreen/buyRepairPanel/" + buy);
					// After the purchase, the remaining text shows the new kit count before the
					// kit is used.
					Assert.Equal(AVLanguageText.GetTranslationWithFormat("remaining", Settings.repairKit), p.Text("Menu/HUD/repairScreen/remainingText"));
					p.Run("tap Menu/HUD/repairScreen/useBtn");
				}
				Assert.Equal(health, (int)Settings.health);
				Assert.Equal(expLeft, (int)Settings.exp);
				Assert.Equal(0, Settings.repairKit);
				// Too little XP opens the purchase screen over the offer; a kit plays on with full health.
				Assert.Equal(health == 0, p.Shown("Menu/purchase"));
				Assert.Equal(health == 0, p.Shown("Menu/HUD/repairScreen"));
				p.Run("wait 2");
				Assert.True(p.Shown("Game"));
			}
		}

		[Fact]
		public void AchievementsMetShowOneAfterAnotherPayOnceAndShare()
		{
			using (Play p = Veteran(11, true))
			{
				// Logged out first, so sharing Killer must log in before it posts.
				AVSharedScripts.AVFacebook.Instance.LogOut();
				// 99 kills; one more kill on level 11 meets Killer's 100.
				Settings.totalEnemyKills = 99;
				p.StartLevel(11);
				p.WinLevel();
				// Each met one in turn, with its reward; Killer is shared: logged out it logs in (and stays), then it posts.
				string shown = "";
				int rewards = 0;
				while (p.Shown("Menu/achievements/achievementPopup"))
				{
					string title = p.Text("Menu/achievements/achievementPopup/title");
					shown += title + " ";
					rewards += int.Parse(p.Text("Menu/achievements/achievementPopup/reward"));
					if (title != "Killer") p.Run("tap Menu/achievements/achievementPopup/dismissBtn");
					else
					{
						Assert.Equal("Kill 100 enemies", p.Text("Menu/achievements/achievementPopup/description"));
						// The first fbBtn tap only logs in and leaves the same popup up; the
						// second tap posts.
						p.Run("tap Menu/achievements/achievementPopup/fbBtn");
						Assert.Equal(1, Count(p, "[Facebook] log in"));
						Assert.Equal(title, p.Text("Menu/achievements/achievementPopup/title"));
						p.Run("tap Menu/achievements/achievementPopup/fbBtn");
						Assert.Equal(1, Count(p, "[Facebook] post: Mafia Shootout 2 - I unlocked the Killer achievement"));
					}
				}
				Assert.Contains("Outlaw Killer ", shown);
				int share = AchievementChecker.achievements[0].ShareReward;
				// XP is the level's statXP plus each popup's reward plus Killer's share reward, so
				// the post paid its share.
				Assert.Equal(Settings.statXP + rewards + share, (int)Settings.exp);
				// A second check finds nothing new to show and pays nothing.
				p.scene.menu.achievementChecker.CheckAchievements();
				Assert.False(p.Shown("Menu/achievements/achievementPopup"));
				Assert.Equal(Settings.statXP + rewards + share, (int)Settings.exp);
			}
		}

		[Fact]
		public void OwningEveryGunCompletesGunNutOnce()
		{
			using (Play p = Veteran(4))
			{
				// Every gun is owned except index 1 (-1). Buying it meets Gun Nut, and XP reads
				// 500 once the popup shows.
				Settings.gunLevel = new[] { 0, -1, 0, 0, 0, 0, 0, 0 };
				// 400 money covers the gun but not the upgrade tapped next.
				Settings.money = 400;
				p.Run("tap Menu/title/startBtn", "tap Menu/map/unlockJEEP1", "tap Menu/shop/gunUpgradesBtn",
					"tap Menu/shop/gunTab/gun2", "tap Menu/shop/gunTab/buyBtn");
				Assert.Equal("Gun Nut", p.Text("Menu/achievements/achievementPopup/title"));
				Assert.Equal(500, (int)Settings.exp);
				// Too little money for the upgrade: the purchase screen, and the achievements checked again.
				p.Run("tap Menu/achievements/achievementPopup/dismissBtn", "tap Menu/shop/gunTab/buyBtn");
				Assert.True(p.Shown("Menu/purchase"));
				Assert.False(p.Shown("Menu/achievements/achievementPopup"));
				Assert.Equal(500, (int)Settings.exp);
			}
		}

		[Fact]
		public void FiveStarsAfterLevel7AsksForAStoreRating()
		{
			using (Play p = Veteran(7))
			{
				p.StartLevel(7);
				p.WinLevel();
				// Five stars on the first rating screen close it, open the store page once and set
				// rated.
				p.Run("tap Menu/rate1/stars5");
				Assert.False(p.Shown("Menu/rate1"));
				Assert.Equal(1, Count(p, "[Ratings] open the store rating page"));
				Assert.True(Settings.rated);
			}
		}

		[Theory]
		[InlineData("close", "", "")]
		[InlineData("stars14", "emailUs", "[Ratings] e-mail to ")]
		[InlineData("stars14", "notNow", "")]
		public void FewerStarsOpenTheFeedbackScreen(string rate1, string rate2, string printed)
		{
			using (Play p = new Play())
			{
				p.scene.menu.ToRate1();
				// "close" leaves without the feedback screen. "stars14" opens rate2, where emailUs
				// prints one e-mail line and notNow prints nothing.
				p.Run("wait 0.1", "tap Menu/rate1/" + rate1);
				Assert.False(p.Shown("Menu/rate1"));
				Assert.Equal(rate2 != "", p.Shown("Menu/rate2"));
				if (rate2 != "") p.Run("tap Menu/rate2/" + rate2);
				Assert.False(p.Shown("Menu/rate2"));
				Assert.Equal(printed != "" ? 1 : 0, Count(p, "[Ratings]"));
				if (printed != "") Assert.Equal(1, Count(p, printed));
			}
		}

		[Fact]
		public void MoreGamesOpensTheMarketAndTheStartSchedulesTheNotificationFourDaysAhead()
		{
			using (Play p = new Play())
			{
				p.Run("tap Menu/dailyReward/claimBtn", "tap Menu/title/moreBtn");
				Assert.Equal(1, Count(p, "[Market] open the more games page"));
				string[] lines = p.console.ToString().Split('\n');
				// Exactly one line schedules the notification, and "[Notifications] clear" is
				// printed right before it.
				string at = lines.Single(l => l.StartsWith("[Notifications] at "));
				Assert.Equal("[Notifications] clear", lines[Array.IndexOf(lines, at) - 1]);
				// The text after "[Notifications] at " (19 characters) up to the first colon is
				// the time in seconds since 1970.
				double time = double.Parse(at.Substring(19, at.IndexOf(':') - 19));
				// 345600 seconds is four days. The one-minute allowance covers the time that
				// passed since the start.
				Assert.InRange(time - (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds, 345600 - 60, 345600);
				Assert.Matches(@": Mafia Shootout 2 - \S", at);
			}
		}
	}
}
