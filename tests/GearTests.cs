/*
 * Buys gear in the shop and plays level 2 to see it act: drop items, air support, jeep turrets,
 * henchmen defenders with the shield, and pause and quit. Veteran saves a player with level 1 and
 * the tutorials done and plenty of money and XP, restarts Play, and taps through to the map. Buy
 * taps through a shop tab and panel and confirms the XP unlock popup when one appears; PlayLevel2
 * leaves the shop for level 2. Hits plays on in 0.03-second steps and records every drop in an
 * enemy's health, which the tests use as proof of damage and timing.
 */
using System.Collections.Generic;
using System.Linq;
using Start;
using UnityEngine;
using Xunit;

namespace Tests
{
	// Drop items, air support, jeep turrets, defenders and shield, pause: bought in the shop, used in level 2.
	public class GearTests
	{
		// A player who has completed level 1 and has money and XP to spend, on the map.
		static Play Veteran()
		{
			Play p = new Play();
			Settings.record[0] = 2;
			Settings.completedTutorial = Settings.completedUpgradeTutorial = true;
			Settings.money = 100000;
			Settings.exp = 10000;
			Settings.Save();
			p.Restart();
			p.Run("tap Menu/dailyReward/claimBtn", "tap Menu/title/startBtn");
			return p;
		}

		// Opens the shop from the map, selects the panel (e.g. "dropTab/drop2") in its tab and buys it, unlocking it for XP
		// where the shop asks.
		static void Buy(Play p, string tabBtn, string panel)
		{
			if (p.Shown("Menu/map")) p.Run("tap Menu/map/unlockJEEP1");
			// The buy button lives in the panel's tab: "dropTab/drop2" gives
			// Menu/shop/dropTab/buyBtn.
			p.Run("tap Menu/shop/" + tabBtn, "tap Menu/shop/" + panel, "tap Menu/shop/" + panel.Split('/')[0] + "/buyBtn");
			// Items that are still locked ask, in a popup, to be unlocked for XP.
			if (p.Shown("Menu/shop/popup")) p.Run("tap Menu/shop/popup/buyNow");
		}

		static void PlayLevel2(Play p)
		{
			p.Run("tap Menu/shop/continueBtn", "tap Menu/map/level2");
		}

		static List<Enemy> Enemies(Play p) { return p.scene.game.GetEnemies().OfType<Enemy>().ToList(); }


		// Plays on without a touch; each loss of an enemy's health, with its time.
		static List<(float time, float damage)> Hits(Play p, float seconds)
		{
			List<(float, float)> hits = new List<(float, float)>();
			Dictionary<Enemy, float> last = new Dictionary<Enemy, float>();
			// Runs until the game clock has advanced by the given seconds.
			for (float end = Time.time + seconds; Time.time < end; )
			{
				p.Run("wait 0.03");
				foreach (Enemy e in Enemies(p))
				{
					// An enemy seen for the first time is compared with its max health, so damage
					// taken before the first look also counts.
					float before = last.ContainsKey(e) ? last[e] : e.maxHealth;
					// Several enemies hit in one step give several entries with the same time.
					if (e.health < before) hits.Add((Time.time, before - e.health));
					last[e] = e.health;
				}
			}
			return hits;
		}

		[Theory]
		[InlineData(1, "grenade", "hurt")]
		[InlineData(2, "oil", "pushed back")]
		[InlineData(3, "barrels", "hurt")]
		[InlineData(4, "spikes", "hurt")]
		[InlineData(5, "smoke", "spared")]
		[InlineData(6, "molotov", "hurt")]
		[InlineData(7, "rocket", "hurt")]
		public void DropItemBoughtInTheShopDoesItsEffectAndItsCountFalls(int panel, string item, string effect)
		{
			using (Play p = Veteran())
			{
				Buy(p, "dropItemsBtn", "dropTab/drop" + panel);
				// One is bought: "x1" in the shop, and "0" on the HUD once it has been dropped.
				Assert.Equal("x1", p.Text("Menu/shop/dropTab/amountText"));
				PlayLevel2(p);
				p.Run("wait 2");
				Enemy first = Enemies(p)[0];
				float x = first.transform.position.x;
				p.Run("tap Menu/HUD/dropBtn");
				Assert.True(p.Shown("Game/" + item));
				Assert.Equal("0", p.Text("Menu/HUD/dropAmountText"));
				if (item == "barrels")
				{
					// Shown to shoot; the one nearer the first enemy is shot.
					Assert.Contains("\n  barrel2 1/1 at ", p.Show());
					// dropItem[2] is the barrels, the third drop item, like panel 3.
					ExplosiveBarrels barrels = (ExplosiveBarrels)p.scene.game.dropItem[2];
					// Shoots whichever barrel is nearer the x the first enemy had at the drop.
					p.ShootAt(new[] { barrels.barrel1, barrels.barrel2 }.OrderBy(b => Mathf.Abs(b.transform.position.x - x)).First());
				}
				if (effect == "spared")
				{
					// Smoke spares the truck: health still reads 5 000 after 9.5 seconds, and has
					// fallen by 11.
					p.Run("wait 9.5");
					Assert.Equal("5 000", p.Text("Menu/HUD/healthTxt"));
					p.Run("wait 1.5");
					Assert.NotEqual("5 000", p.Text("Menu/HUD/healthTxt"));
				}
				if (effect == "hurt") Assert.NotEmpty(Hits(p, 1.5f));
				if (effect == "pushed back")
				{
					p.Run("wait 1.5");
					// Oil leaves the enemy left of where it was at the drop.
					Assert.True(first.transform.position.x < x);
				}
			}
		}

		[Fact]
		public void DropWaitsForTheItemInFlightAndDoesNothingWhenNoneAreLeft()
		{
			using (Play p = Veteran())
			{
				Buy(p, "dropItemsBtn", "dropTab/drop1");
				p.Run("tap Menu/shop/dropTab/buyBtn");
				PlayLevel2(p);
				// Two are bought; the second tap, made while the first grenade is in flight, is
				// ignored, so 1 is left.
				p.Run("wait 2", "tap Menu/HUD/dropBtn", "tap Menu/HUD/dropBtn");
				Assert.Equal("1", p.Text("Menu/HUD/dropAmountText"));
				// The next tap drops the last one. The final tap, with none left, changes nothing
				// and shows no grenade.
				p.Run("wait 1.5", "tap Menu/HUD/dropBtn", "wait 1.5", "tap Menu/HUD/dropBtn");
				Assert.Equal("0", p.Text("Menu/HUD/dropAmountText"));
				Assert.False(p.Shown("Game/grenade"));
			}
		}

		// With no drop item selected (-1) the level still sets up and plays; the drop button drops nothing.
		[Fact]
		public void WithNoDropItemSelectedTheLevelPlaysAndTheDropButtonDropsNothing()
		{
			using (Play p = Veteran())
			{
				// -1 means no drop item is selected.
				Settings.currentDropItem = -1;
				p.Run("tap Menu/map/level2", "wait 4", "tap Menu/HUD/dropBtn");
				Assert.Equal("0", p.Text("Menu/HUD/dropAmountText"));
				Assert.NotEmpty(Enemies(p));
				Assert.DoesNotContain(p.scene.game.dropItem, d => d.gameObject.activeSelf);
			}
		}

		// The support unlocked for XP is the one the next level calls (hench position p is support p - 2).
		[Theory]
		[InlineData(3, "air1")]
		[InlineData(4, "air2")]
		[InlineData(5, "air3")]
		[InlineData(6, "air5")]
		[InlineData(7, "air4")]
		public void AirSupportUnlockedForXpIsCalledInTheNextLevelAndAttacks(int panel, string air)
		{
			using (Play p = Veteran())
			{
				Buy(p, "henchmenBtn", "henchTab/hench" + panel);
				PlayLevel2(p);
				p.Run("wait 1");
				// The air hint and its glow show once the level starts. Tapping airBtn must leave
				// only the named support active.
				Assert.True(p.Shown("Menu/HUD/pressForAir"));
				Assert.True(p.Shown("Menu/HUD/airGlow"));
				p.Run("tap Menu/HUD/airBtn");
				Assert.Equal(new[] { air }, p.scene.game.airSupport.Where(a => a.gameObject.activeSelf).Select(a => a.name));
				Assert.NotEmpty(Hits(p, 3));
			}
		}

		[Fact]
		public void AirSupportRechargesOverItsCooldownBeforeItCanBeCalledAgain()
		{
			using (Play p = Veteran())
			{
				Buy(p, "henchmenBtn", "henchTab/hench7");
				PlayLevel2(p);
				p.Run("wait 1", "tap Menu/HUD/airBtn", "wait 0.5");
				// While its sound plays, the music is down to half, whatever the frame rate.
				Assert.Equal(0.5f, p.scene.menu.audioController.gameBgm.volume, 2);
				p.Run("wait 0.5");
				// Within a second the bomb run is over, and a tap during the cooldown shows
				// nothing.
				Assert.False(p.Shown("Game/air4"));
				p.Run("tap Menu/HUD/airBtn");
				Assert.False(p.Shown("Game/air4"));
				// henchCooldown[6][0] is hench7's level-0 cooldown. Two seconds before it ends the
				// glow is still off; at its end it shows.
				p.Run("wait " + (Settings.henchCooldown[6][0] - 2));
				Assert.False(p.Shown("Menu/HUD/airGlow"));
				p.Run("wait 2");
				Assert.True(p.Shown("Menu/HUD/airGlow"));
				p.Run("tap Menu/HUD/airBtn");
				Assert.True(p.Shown("Game/air4"));
			}
		}

		// The equipped turret hits the enemies with its damage at its interval, without a touch.
		[Theory]
		[InlineData(1)]
		[InlineData(5)]
		[InlineData(6)]
		[InlineData(7)]
		[InlineData(8)]
		public void EquippedTurretHitsWithItsDamageAtItsInterval(int position)
		{
			// Indexed by position - 1. Turret 6 acts every step, so its interval is one STEP and
			// its damage per hit is turretDamage times STEP.
			float[] intervals = { Settings.turret1Interval[0], Settings.turret2Interval[0], Settings.turret3Interval[0],
				Settings.turret4Interval[0], Settings.turret5Interval[0], GameScene.STEP, Settings.turret7Interval[0], Settings.turret8Interval[0] };
			using (Play p = Veteran())
			{
				// Jeep panel position + 1 equips the turret named "turret" + position.
				Buy(p, "jeepUpgradesBtn", "jeepTab/jeep" + (position + 1));
				PlayLevel2(p);
				Assert.Equal(new[] { "turret" + position }, p.scene.game.turrets.Where(t => t.gameObject.activeSelf).Select(t => t.name));
				List<(float time, float damage)> hits = Hits(p, 9);
				float damage = Settings.turretDamage[position][0] * (position == 6 ? GameScene.STEP : 1);
				// Every hit within the 9 seconds is exactly the turret's damage, to two places.
				Assert.All(hits, h => Assert.Equal(damage, h.damage, 2));
				List<float> times = hits.Select(h => h.time).Distinct().ToList();
				// Among the distinct hit times, the smallest gap must match the interval within
				// one step.
				Assert.InRange(times.Skip(1).Zip(times, (a, b) => a - b).Min(), intervals[position - 1] - GameScene.STEP, intervals[position - 1] + GameScene.STEP);
			}
		}

		[Fact]
		public void DefendersFireByThemselvesAndTheShieldRaisesMaxHealth()
		{
			using (Play p = Veteran())
			{
				Buy(p, "henchmenBtn", "henchTab/hench1");
				Buy(p, "henchmenBtn", "henchTab/hench2");
				Buy(p, "jeepUpgradesBtn", "jeepTab/jeep1");
				// Shield1 raises the max health from 5 000 to 6 000, both in the shop and on the
				// HUD.
				Assert.Equal("6 000 / 6 000", p.Text("Menu/shop/healthTxt"));
				PlayLevel2(p);
				Assert.Equal("6 000", p.Text("Menu/HUD/healthTxt"));
				Assert.True(p.Shown("Game/truck/shield1"));
				List<float> damages = Hits(p, 3).Select(h => h.damage).ToList();
				// Both defenders' damage values appear among the hits within 3 seconds, without a
				// touch.
				Assert.Contains(Settings.henchDamage[0][0], damages);
				Assert.Contains(Settings.henchDamage[1][0], damages);
			}
		}

		[Theory]
		[InlineData("tap Menu/HUD/pauseBtn", "tap Menu/HUD/pauseScreen/resumeBtn")]
		[InlineData("escape", "escape")]
		public void PauseStopsEnemiesTimersAndAnimatorsUntilResumed(string pause, string resume)
		{
			using (Play p = Veteran())
			{
				p.Run("tap Menu/map/level2", "wait 2", "tap Menu/HUD/dropBtn", pause);
				Assert.True(p.Shown("Menu/HUD/pauseScreen"));
				Animator gun = p.scene.game.gun.gunAnimator.animator;
				// The text after "shootables:" lists each shootable with its health and position;
				// if it is unchanged after 3 seconds, nothing moved or was hit.
				string shootables = p.Show().Split("shootables:")[1];
				p.Run("wait 3");
				Assert.Equal(shootables, p.Show().Split("shootables:")[1]);
				Assert.False(gun.enabled);
				p.Run(resume, "wait 1.5");
				Assert.False(p.Shown("Menu/HUD/pauseScreen"));
				Assert.True(gun.enabled);
				// After resuming, the grenade dropped before the pause has hurt every enemy.
				Assert.All(Enemies(p), e => Assert.True(e.health < e.maxHealth));
			}
		}

		// Air Support 4's bomb and a reload started before the pause wait it out.
		[Fact]
		public void PauseHoldsTheAirBombAndTheReloadUntilResumed()
		{
			using (Play p = Veteran())
			{
				Buy(p, "henchmenBtn", "henchTab/hench7");
				PlayLevel2(p);
				// The air bomb is called, a shot fired and a reload started, then the game is
				// paused.
				p.Run("wait 1", "tap Menu/HUD/airBtn", "touch 640 600", "wait 0.2", "tap Menu/HUD/reloadBtn", "tap Menu/HUD/pauseBtn");
				string shootables = p.Show().Split("shootables:")[1];
				p.Run("wait 3");
				Assert.Equal(shootables, p.Show().Split("shootables:")[1]);
				p.Run("tap Menu/HUD/pauseScreen/resumeBtn");
				// The reload is still running after the pause. Within one second of play the bomb
				// hits and the reload finishes.
				Assert.True(p.scene.game.gun.IsReloading() && p.Shown("Menu/HUD/reloadBar"));
				Assert.NotEmpty(Hits(p, 1));
				Assert.False(p.scene.game.gun.IsReloading() || p.Shown("Menu/HUD/reloadBar"));
			}
		}

		[Fact]
		public void QuitFromPauseClearsTheLevelAndOpensTheMap()
		{
			using (Play p = Veteran())
			{
				// Seed 2 makes the level send a box, so the quit must clear it along with the
				// enemies.
				UnityEngine.Random.seed = 2;
				p.Run("tap Menu/map/level2", "wait 5");
				// The truck has been hit, so the retry must restore full health.
				Assert.NotEqual("5 000", p.Text("Menu/HUD/healthTxt"));
				p.PlayUntil(() => p.Shown("Game/boxDrop"));
				p.Run("escape", "tap Menu/HUD/pauseScreen/quitBtn");
				// After the quit the map is the first listed screen and the shop music plays.
				Assert.StartsWith("screens: map\n", p.Show());
				Assert.Empty(p.scene.game.enemies);
				Assert.Empty(p.scene.game.innocents);
				Assert.True(p.scene.menu.audioController.shopBgm.isPlaying);
				p.Run("tap Menu/map/level2", "wait 1");
				// The retry starts at full health and unpaused, its enemies move right again, and
				// no Box is left from the try before.
				Assert.Equal("5 000", p.Text("Menu/HUD/healthTxt"));
				Assert.False(p.Shown("Menu/HUD/pauseScreen"));
				Enemy first = Enemies(p)[0];
				float x = first.transform.position.x;
				p.Run("wait 0.5");
				Assert.True(first.transform.position.x > x);
				Assert.DoesNotContain(p.scene.game.enemies, s => s is Box);
				p.PlayUntil(() => p.Shown("Game/boxDrop"));
				// The box comes again, and the level can still be won.
				p.WinLevel();
			}
		}
	}
}
