/*
 * Drives the menu screens through Play and checks what they show and what they change. Each test
 * builds a game on a fresh save, types taps, touches, waits and escapes through Play.Run, then
 * reads label text, which elements are shown, the console lines the game prints and the static
 * Settings values behind the screens. OpenShop puts the player in the shop from a map mark, Level
 * reads an item's level for a tab, and LogOut clears AVFacebook's login before tests that depend
 * on it. Settings and AVFacebook state is shared, and the assembly turns off parallel test runs,
 * so a test may set Settings directly between typed lines.
 */
using System;
using AVSharedScripts;
using Xunit;

namespace Tests
{
	// The menu screens: shop, purchase screen, settings, glory, invites.
	public class MenuTests
	{
		/// <summary>
		/// Path prefix of every shop element; it is joined with tab and item names such as
		/// "gunTab/buyBtn".
		/// </summary>
		const string Shop = "Menu/shop/";

		// A fresh player in the shop, opened from the map's mark of an item (mapunlockitem).
		static Play OpenShop(Action before = null, string mark = "unlockGUN2")
		{
			Play p = new Play();
			// A fresh save shows the daily reward over the title, so it is claimed before start
			// can be tapped.
			p.Run("tap Menu/dailyReward/claimBtn", "tap Menu/title/startBtn");
			// before runs after the title's start and before the map mark is tapped, so the
			// Settings it changes (records, money, deaths) are in place when the shop opens and
			// picks its tab and hints.
			if (before != null) before();
			p.Run("tap Menu/map/" + mark);
			// The caller owns the returned Play and must dispose it, which restores console output
			// and deletes the save.
			return p;
		}


		/// <summary>
		/// Logs out only when AVFacebook.Instance reports a login, so a test can start logged out
		/// whatever state was left before it.
		/// </summary>
		static void LogOut()
		{
			if (AVFacebook.Instance.IsLoggedIn()) AVFacebook.Instance.LogOut();
		}

		[Fact]
		public void ShopShowsEachTabsItemUpgradesRepairsAndContinuesToTheMap()
		{
			using (Play p = OpenShop())
			{
				Assert.Equal("M3", p.Text(Shop + "gunTab/title"));
				Assert.Equal("DPS: 26", p.Text(Shop + "gunTab/damage"));
				Assert.Equal("Clip size: 8", p.Text(Shop + "gunTab/fireRate"));
				// Costs are indexed by the level being bought: the buy takes gunLevel[0] from 0 to
				// 1, charges gunCost[0][1], and the panel then shows gunCost[0][2] for the next
				// level.
				int money = Settings.money;
				p.Run("tap " + Shop + "gunTab/buyBtn");
				Assert.Equal(money - Settings.gunCost[0][1], Settings.money);
				Assert.Equal(1, Settings.gunLevel[0]);
				Assert.Equal(Settings.gunCost[0][2].ToString(), p.Text(Shop + "gunTab/gun1/costText"));

				// Each entry holds the tab button, the label read after tapping it, and the name
				// that label shows for the tab's first item.
				string[][] tabs = { new[] { "jeepUpgradesBtn", "jeepTab/title", "Shield" }, new[] { "henchmenBtn", "henchTab/title", "Defender 1" },
					new[] { "dropItemsBtn", "dropTab/nameText", "Grenades" } };
				foreach (string[] tab in tabs)
				{
					p.Run("tap " + Shop + tab[0]);
					Assert.Equal(tab[2], p.Text(Shop + tab[1]));
				}
				p.Run("tap " + Shop + "dropTab/drop2");
				Assert.Equal("Oil", p.Text(Shop + "dropTab/nameText"));
				// The detail text must end in a space and the second drop item's first dropTime
				// entry.
				Assert.EndsWith(" " + Settings.dropTime[1][0], p.Text(Shop + "dropTab/detailText"));

				// Health gets a known base and XP exactly one repair kit, so each repair can be
				// checked by exact sums: repair adds repairAmount for repairCost money, and the
				// kit spends all the XP and sets the count to 1.
				Settings.health = 1000;
				Settings.exp = Settings.repairKitCost;
				money = Settings.money;
				p.Run("tap " + Shop + "repairBtn", "tap " + Shop + "repairKitBtn");
				Assert.Equal(1000 + Settings.repairAmount, Settings.health);
				Assert.Equal(money - Settings.repairCost, Settings.money);
				Assert.Equal("1", p.Text(Shop + "repairText"));
				Assert.Equal(0, Settings.exp);
				// A second kit with 0 XP cannot be paid, so the purchase screen opens instead.
				p.Run("tap " + Shop + "repairKitBtn");
				Assert.True(p.Shown("Menu/purchase"));

				// Back on the purchase screen returns to the shop, and continue leaves it for the
				// map, whose name leads the show output.
				p.Run("tap Menu/purchase/backBtn", "tap " + Shop + "continueBtn");
				Assert.StartsWith("screens: map\n", p.Show());
			}
		}

		/// <summary>
		/// The jeep tab's items are stored as turret levels; any other tab name, "drop" included,
		/// falls to dropLevel.
		/// </summary>
		static int Level(string tab, int position)
		{
			switch (tab)
			{
				case "gun": return Settings.gunLevel[position];
				case "jeep": return Settings.turretLevel[position];
				case "hench": return Settings.henchLevel[position];
				default: return Settings.dropLevel[position];
			}
		}

		// Each tab's buy, as it opens: money pays for its first item; with too little the purchase screen opens.
		[Theory]
		[InlineData("gunUpgradesBtn", "gun")]
		[InlineData("jeepUpgradesBtn", "jeep")]
		[InlineData("henchmenBtn", "hench")]
		[InlineData("dropItemsBtn", "drop")]
		public void BuyPaysMoneyOrOpensThePurchaseScreen(string tabBtn, string tab)
		{
			// Levels 1-4 done: the shield and the first defender are open.
			using (Play p = OpenShop(() => { for (int i = 0; i < 4; i++) Settings.record[i] = 1; }))
			{
				p.Run("tap " + Shop + tabBtn);
				// Drop items are bought as a count rather than a level, so both are read before
				// the buy.
				int level = Level(tab, 0), count = Settings.dropCount[0];
				// Money is set to exactly the first item's shown cost, so a paid buy must leave it
				// at 0.
				Settings.money = int.Parse(p.Text(Shop + tab + "Tab/" + tab + "1/costText"));
				p.Run("tap " + Shop + tab + "Tab/buyBtn");
				Assert.Equal(0, Settings.money);
				if (tab == "drop") Assert.Equal(count + 1, Settings.dropCount[0]);
				else Assert.Equal(level + 1, Level(tab, 0));
				Assert.False(p.Shown("Menu/purchase"));

				// With no money left the same buy cannot be paid and opens the purchase screen.
				p.Run("tap " + Shop + tab + "Tab/buyBtn");
				Assert.True(p.Shown("Menu/purchase"));
			}
		}

		// A locked item, selected before switching tabs: its popup names the level that opens it or offers the XP unlock; too little XP opens the purchase
		// screen; enough unlocks and selects it.
		[Theory]
		[InlineData("gunUpgradesBtn", "gun", 2, "Unlocks at level 3")]
		[InlineData("gunUpgradesBtn", "gun", 8, "Unlock it now with XP")]
		[InlineData("jeepUpgradesBtn", "jeep", 2, "Unlocks at level 5")]
		[InlineData("henchmenBtn", "hench", 3, "Unlocks at level 6")]
		[InlineData("henchmenBtn", "hench", 7, "Unlock it now with XP")]
		[InlineData("dropItemsBtn", "drop", 2, "Unlock it now with XP")]
		public void LockedItemOffersItsXpUnlock(string tabBtn, string tab, int panel, string offer)
		{
			using (Play p = OpenShop())
			{
				// Element names number panels from 1 (gun2, drop2), while the Settings arrays use
				// panel - 1.
				string item = Shop + tab + "Tab/" + tab + panel;
				// The item is selected, the tab left for the gun tab and reopened, then buy is
				// tapped, so the buy must act on the selection kept across the switch.
				p.Run("tap " + Shop + tabBtn, "tap " + item, "tap " + Shop + "gunUpgradesBtn", "tap " + Shop + tabBtn, "tap " + Shop + tab + "Tab/buyBtn");
				Assert.Equal(offer, p.Text(Shop + "popup/contentText"));
				// The popup's XP cost must be the same number shown on the item's own panel.
				int xp = int.Parse(p.Text(Shop + "popup/xpCost"));
				Assert.Equal(p.Text(item + "/costText"), xp.ToString());

				// A fresh save has too little XP, so buyNow closes the popup, opens the purchase
				// screen and leaves the item at level -1.
				p.Run("tap " + Shop + "popup/buyNow");
				Assert.True(p.Shown("Menu/purchase"));
				Assert.False(p.Shown(Shop + "popup"));
				Assert.Equal(-1, Level(tab, panel - 1));

				// With XP set to exactly the cost, the unlock spends all of it, moves the level
				// from -1 to 0 and hides the lock sprite.
				Settings.exp = xp;
				p.Run("tap Menu/purchase/backBtn", "tap " + Shop + tab + "Tab/buyBtn", "tap " + Shop + "popup/buyNow");
				Assert.Equal(0, Settings.exp);
				Assert.Equal(0, Level(tab, panel - 1));
				Assert.False(p.Shown(item + "/lockSprite"));
				// Each tab keeps its selection in its own Settings field; the hench one is offset
				// by 2, so panel 7 must give currentAirSupport 4, since 4 + 2 = 7 - 1.
				int current = tab == "gun" ? Settings.currentGun : tab == "jeep" ? Settings.currentTurret
					: tab == "hench" ? Settings.currentAirSupport + 2 : Settings.currentDropItem;
				Assert.Equal(panel - 1, current);
			}
		}

		// Rockets, once unlocked, are paid in XP.
		[Fact]
		public void RocketsArePaidInXp()
		{
			// dropLevel[6] = 0 opens the rockets, and XP is set so that the buy must leave it at
			// exactly 0 while money stays the same.
			using (Play p = OpenShop(() => { Settings.unlockedRockets = true; Settings.dropLevel[6] = 0; Settings.exp = -Settings.dropCost[6]; }))
			{
				int money = Settings.money;
				// drop7 is the seventh panel, stored at index 6.
				p.Run("tap " + Shop + "dropItemsBtn", "tap " + Shop + "dropTab/drop7", "tap " + Shop + "dropTab/buyBtn");
				Assert.Equal(1, Settings.dropCount[6]);
				Assert.Equal(0, Settings.exp);
				Assert.Equal(money, Settings.money);
			}
		}

		// The upgrade hint after the tutorial and the shield hint after a death: enough money, their tab, gone on buy.
		[Theory]
		[InlineData(true, 0, "unlockGUN2", "upgradeTutiorial", "gunTab")]
		[InlineData(false, 1, "unlockJEEP1", "shieldTutiorial", "jeepTab")]
		public void ShopHintOpensItsTabUntilBuy(bool tutorial, int deaths, string mark, string hint, string tab)
		{
			// Money is 0 when the shop opens, yet it must then equal the hinted item's price:
			// gunCost[0][1] for the upgrade hint, turretCost[0][0] for the shield hint.
			using (Play p = OpenShop(() => { Settings.completedTutorial = tutorial; Settings.deaths = deaths; Settings.money = 0; }, mark))
			{
				Assert.True(p.Shown(Shop + hint));
				Assert.True(p.Shown(Shop + tab));
				Assert.Equal(tutorial ? Settings.gunCost[0][1] : Settings.turretCost[0][0], Settings.money);
				// Buying from the hinted tab hides the hint, and reopening the shop from the same
				// mark must not bring it back.
				p.Run("tap " + Shop + tab + "/buyBtn");
				Assert.False(p.Shown(Shop + hint));
				p.Run("tap " + Shop + "backBtn", "tap Menu/map/" + mark);
				Assert.False(p.Shown(Shop + hint));
			}
		}

		// After the third death the MG42 is offered once: later closes it; buy opens the gun tab at the MG42 and closes it.
		[Fact]
		public void Mg42OfferOpensTheGunTabAtTheMg42()
		{
			// Three deaths with the shield tutorial done set up the MG42 offer when the shop opens
			// from the unlockJEEP2 mark.
			using (Play p = OpenShop(() => { Settings.deaths = 3; Settings.completedShieldTutorial = true; }, "unlockJEEP2"))
			{
				p.Run("tap " + Shop + "buyMG42/later");
				Assert.False(p.Shown(Shop + "buyMG42"));
				// Escape leaves the shop; the offer must not come back on reopening, and clearing
				// Settings.shownMG42 below is what lets it show again.
				p.Run("escape", "tap Menu/map/unlockJEEP2");
				Assert.False(p.Shown(Shop + "buyMG42"));

				Settings.shownMG42 = false;
				p.Run("escape", "tap Menu/map/unlockJEEP2", "tap " + Shop + "buyMG42/buyMG42Btn");
				Assert.False(p.Shown(Shop + "buyMG42"));
				Assert.True(p.Shown(Shop + "gunTab"));
				Assert.False(p.Shown(Shop + "jeepTab"));
				// The gun list must be scrolled to Value 1, the position where the MG42 is
				// expected.
				Assert.Equal(1, p.Find(Shop + "gunScroll").GetComponent<tk2dUIScrollableArea>().Value);
			}
		}

		[Fact]
		public void PurchaseScreenRestoresNothingFailsToBuyAndHasNoVideo()
		{
			using (Play p = OpenShop())
			{
				// No store action succeeds here: restore reports nothing found and every pack
				// fails, each leaving its billing line in the console.
				p.Run("tap " + Shop + "buyCoinsBtn", "tap Menu/purchase/restoreBtn");
				Assert.True(p.Shown("Menu/restoreComplete"));
				Assert.Contains("[Billing] restore purchases: nothing found", p.console.ToString());
				p.Run("tap Menu/restoreComplete/ok");
				Assert.False(p.Shown("Menu/restoreComplete"));
				int money = Settings.money;
				float xp = Settings.exp;
				// Each pack must show its failure dialog and close it on ok; after all seven,
				// money and XP must be unchanged.
				foreach (string pack in new[] { "bundle", "money1", "money2", "money3", "xp1", "xp2", "xp3" })
				{
					p.Run("tap Menu/purchase/" + pack);
					Assert.True(p.Shown("Menu/purchaseFailed"));
					Assert.Contains("[Billing] purchase " + pack + ": failed", p.console.ToString());
					p.Run("tap Menu/purchaseFailed/ok");
					Assert.False(p.Shown("Menu/purchaseFailed"));
				}
				Assert.Equal(money, Settings.money);
				Assert.Equal(xp, Settings.exp);
				// The video option has nothing to play and shows an error window with the no-video
				// text.
				p.Run("tap Menu/purchase/video");
				Assert.True(p.Shown("Menu/purchase/errorWindow/noVideoTxt"));
				p.Run("tap Menu/purchase/errorWindow/ok");
				Assert.False(p.Shown("Menu/purchase/errorWindow"));
				p.Run("tap Menu/purchase/backBtn");
				Assert.StartsWith("screens: shop\n", p.Show());
			}
		}

		[Fact]
		public void SettingsSwitchLanguageSetAndSaveVolumesAndReturnToTheTitle()
		{
			using (Play p = new Play())
			{
				// langRight steps from the default language to Portuguese, and the screen's labels
				// change at once.
				p.Run("tap Menu/dailyReward/claimBtn", "tap Menu/title/settingsBtn", "tap Menu/settings/langRight");
				Assert.Equal("Portugues", p.Text("Menu/settings/langText"));
				Assert.Equal("Voltar", p.Text("Menu/settings/backBtn/label"));
				Assert.Equal("Opcoes", p.Text("Menu/settings/label"));

				// The sliders run from pixel 440 to 840.
				p.Run("touch 600 210", "touch 680 110");
				// With sliders from x 440 to 840, x 600 gives (600 - 440) / 400 = 0.4 for the
				// effects slider at y 210, and x 680 gives 0.6 for music at y 110, which sets the
				// shop music volume.
				Assert.Equal(0.4f, Settings.sfx, 3);
				Assert.Equal(0.6f, p.scene.menu.audioController.shopBgm.volume, 3);
				p.Run("tap Menu/settings/sfxMute");
				Assert.Equal(0, Settings.sfx);
				// Two taps on the music mute leave musicVolume expected at 0.5.
				p.Run("tap Menu/settings/musicMute", "tap Menu/settings/musicMute");
				Assert.Equal(0.5f, Settings.musicVolume);

				p.Run("tap Menu/settings/privacyBtn", "tap Menu/settings/backBtn");
				// The privacy button only opens a browser, which the console records.
				Assert.Contains("[Browser] open https://", p.console.ToString());
				Assert.StartsWith("screens: title\n", p.Show());
				Assert.Equal("Iniciar Jogo", p.Text("Menu/title/startBtn/label"));

				// Restart rebuilds the game on the same save, so the language, the muted effects
				// slider and the music volume must come back from it.
				p.Restart();
				Assert.Equal("Iniciar Jogo", p.Text("Menu/title/startBtn/label"));
				p.Run("tap Menu/title/settingsBtn");
				Assert.Equal(0, p.scene.menu.settingsScreen.sfxVolume.Value);
				Assert.Equal(0.5f, p.scene.menu.audioController.shopBgm.volume);
			}
		}

		[Fact]
		public void SignOutShowsOnlyWhileLoggedIn()
		{
			// Starting logged out hides the sign-out button; opening the invite screen through
			// topGangsterBtn logs in, and the button then shows.
			LogOut();
			using (Play p = new Play())
			{
				p.Run("tap Menu/dailyReward/claimBtn", "tap Menu/title/settingsBtn");
				Assert.False(p.Shown("Menu/settings/signOutBtn"));
				p.Run("tap Menu/settings/backBtn", "tap Menu/title/topGangsterBtn", "tap Menu/invite/backBtn", "tap Menu/title/settingsBtn");
				Assert.True(p.Shown("Menu/settings/signOutBtn"));
				// The game advances 0.1 s after the sign-out tap before the login state and the
				// button are checked.
				p.Run("tap Menu/settings/signOutBtn", "wait 0.1");
				Assert.False(AVFacebook.Instance.IsLoggedIn());
				Assert.False(p.Shown("Menu/settings/signOutBtn"));
			}
		}

		// Glory after a level and an upgrade: each achievement with its done mark, the statistics; back and Escape.
		[Fact]
		public void GloryShowsAchievementsAndStatistics()
		{
			using (Play p = new Play())
			{
				p.Run("tap Menu/title/gloryBtn", "tap Menu/glory/backBtn");
				p.StartLevel(1);
				p.WinLevel();
				p.Run("tap Menu/levelComplete/continueBtn", "tap " + Shop + "gunTab/buyBtn", "tap " + Shop + "backBtn",
					"tap Menu/map/backBtn", "tap Menu/title/gloryBtn");
				// Panels are numbered from 1 while the array starts at 0; each title is the
				// translation of "achname" plus the ID, and a done achievement shows its mark and
				// a red channel of 1, an open one 0.5.
				for (int i = 0; i < AchievementChecker.achievements.Length; i++)
				{
					Achievement a = AchievementChecker.achievements[i];
					string panel = "Menu/glory/achievement" + (i + 1);
					Assert.Equal(AVLanguageText.GetTranslation("achname" + a.ID), p.Text(panel + "/title"));
					Assert.Equal(Settings.achievementCompleted[a.ID], p.Shown(panel + "/completed"));
					Assert.Equal(Settings.achievementCompleted[a.ID] ? 1 : .5f, p.Find(panel + "/icon").GetComponent<tk2dSprite>().color.r);
				}
				Assert.True(p.Shown("Menu/glory/achievement19/completed"));
				Assert.True(Settings.totalEnemyKills > 0);
				Assert.Equal(Settings.totalEnemyKills.ToString(), p.Text("Menu/glory/totalEnemyKills"));
				// Accuracy is hits over shots as a percentage cut to an int: 7 hits of 9 shots
				// gives 77.7, shown as 77%.
				Assert.Equal((int)((float)Settings.bulletsHit / Settings.bulletsFired * 100) + "%", p.Text("Menu/glory/accuracy"));
				p.Run("tap Menu/glory/backBtn");
				Assert.StartsWith("screens: title\n", p.Show());
				// Escape from glory must return to the title just as back does.
				p.Run("tap Menu/title/gloryBtn", "escape");
				Assert.StartsWith("screens: title\n", p.Show());
			}
		}

		[Fact]
		public void InvitesLogInClaimOnceAndInviteFriends()
		{
			LogOut();
			using (Play p = new Play())
			{
				p.Run("tap Menu/dailyReward/claimBtn", "tap Menu/title/topGangsterBtn");
				// Opening the invite screen logs in, then fills 20 rows, the last at position 20.
				Assert.True(AVFacebook.Instance.IsLoggedIn());
				Assert.Equal(20, p.scene.menu.inviteScreen.rows.Length);
				Assert.Equal("20", p.Text("Menu/invite/row20/positionTxt"));
				int money = Settings.money;
				// A claim pays 400 once: the button then disappears, so a second tap answers "no
				// button", and reopening neither shows it nor pays again.
				p.Run("tap Menu/invite/row1/claimBtn");
				Assert.Equal(money + 400, Settings.money);
				Assert.Equal("Anna Rossi", p.Text("Menu/invite/row1/nameTxt"));
				Assert.StartsWith("no button", p.Run("tap Menu/invite/row1/claimBtn"));
				p.Run("tap Menu/invite/backBtn", "tap Menu/title/topGangsterBtn");
				Assert.False(p.Shown("Menu/invite/row1/claimBtn"));
				Assert.Equal(money + 400, Settings.money);

				// Five friends: the sixth row invites.
				p.Run("tap Menu/invite/row6/inviteBtn", "tap Menu/invite2/list/friend2/tickBox", "tap Menu/invite2/list/friend4/tickBox",
					"tap Menu/invite2/inviteSelectedBtn", "tap Menu/invite2/inviteAllBtn");
				// The invite of selected friends names only the two ticked, friend2 and friend4,
				// in list order; invite all names all five.
				string said = p.console.ToString();
				Assert.Contains("[Facebook] invite Marco Bianchi, Paolo Greco:", said);
				Assert.Contains("[Facebook] invite Anna Rossi, Marco Bianchi, Lucia Romano, Paolo Greco, Sofia Conti:", said);
				p.Run("tap Menu/invite2/listBackBtn");
				Assert.StartsWith("screens: invite\n", p.Show());
			}
			// Leaves AVFacebook logged out when the test ends.
			LogOut();
		}

		[Theory]
		[InlineData(999, "999")]
		[InlineData(1000, "1 000")]
		public void NumberCoderGroupsThousands(int number, string coded)
		{
			// Thousands are grouped with the given separator, and the 0.9 fraction must not change
			// the result: 999.9 codes as "999" and 1000.9 as "1 000".
			Assert.Equal(coded, AVMathFunctions.NumberCoder(number, " "));
			Assert.Equal(coded, AVMathFunctions.NumberCoder(number + 0.9f, " "));
		}
	}
}
