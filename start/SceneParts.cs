/*
 * Builds the menu, shop, HUD, game world and prefab objects in code, creating each child object
 * and wiring it into the fields of the scripts that use it. The methods depend on one another's
 * results. BuildMenu sets menu and menuCamera, which BuildGame and Slider read; BuildGame sets the
 * game's turrets, drop items and box, which BuildPrefabs then fills with shared prefabs. So
 * BuildMenu must run before BuildGame, and BuildGame before BuildPrefabs. Small helpers make
 * repeated shapes: shootables with a collider and centre, lane sets, numbered blanks, popups
 * closed by a button, sliders and stat labels. Unlocks walks the unlock tables for both the map
 * and the unlock circle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using E = AVLanguageText.eText;

namespace Start
{
	// The objects of the scene, named as the scripts' fields name them.
	public partial class GameScene
	{
		void BuildMenu()
		{
			Transform m = Child(root.transform, "Menu", 1000).transform;
			menu = m.gameObject.AddComponent<MenuController>();
			// Created first, because Slider, further down, reads menuCamera.
			menuCamera = Add<Camera>(m, "camera");
			menuCamera.transform.localPosition = new Vector3(0, 0, -10);
			menu.menuCamera = menuCamera;
			AudioController audio = Add<AudioController>(m, "audio");
			audio.shopBgm = Music(audio.transform, "shopBgm");
			audio.gameBgm = Music(audio.transform, "gameBgm");
			AchievementChecker achievements = Add<AchievementChecker>(m, "achievements");
			achievements.achievementUnlockImage = Add<AchievementPanel>(achievements.transform, "achievementPopup");
			achievements.fbBtn = Add<AVtk2dButton>(achievements.achievementUnlockImage.transform, "fbBtn");
			achievements.dismissBtn = Add<AVtk2dButton>(achievements.achievementUnlockImage.transform, "dismissBtn");
			menu.title = Add<TitleScreen>(m, "title").gameObject;

			MapScreen map = Add<MapScreen>(m, "map", 0, 0, false);
			menu.mapScreen = map.gameObject;
			// 100 level buttons, one per entry of Settings.record; each gets a tk2dUIItem so it
			// can be tapped.
			map.levels = Many<LevelBtn>(map.transform, "level", 100, (b, i) => b.gameObject.AddComponent<tk2dUIItem>());
			// BuildShop takes the map so it can place the map's unlock marks on it.
			BuildShop(m, map);

			PurchaseScreen purchase = Add<PurchaseScreen>(m, "purchase", 0, 0, false);
			menu.purchaseScreen = purchase.gameObject;
			// Popup adds a ClosePopup whose "ok" button hides the window.
			purchase.errorWindow = Popup(purchase.transform, "errorWindow");
			purchase.noVideoTxt = Child(purchase.errorWindow.transform, "noVideoTxt");
			purchase.loadingTxt = Child(purchase.errorWindow.transform, "loadingTxt", 0, 0, false);

			SettingsScreen settings = Add<SettingsScreen>(m, "settings", 0, 0, false);
			menu.settingsScreen = settings;
			settings.languages = new string[] { "English", "Portugese" };
			// Placed at y -1.5 and -2.5; Slider gives each a travel from x -2 to 2.
			settings.sfxVolume = Slider(settings.transform, "sfxVolume", -1.5f);
			settings.musicVolume = Slider(settings.transform, "musicVolume", -2.5f);

			GloryScreen glory = Add<GloryScreen>(m, "glory", 0, 0, false);
			menu.glory = glory.gameObject;
			// One panel per achievement in AchievementChecker.achievements.
			glory.panels = Many<AchievementPanel>(glory.transform, "achievement", AchievementChecker.achievements.Length);
			StatLabels(glory.transform, E.STATISTICS, E.KILLS, E.ACCURACY, E.MONEY, E.XP, E.REWARD);

			// Stat labels are named after their enum values, so Show lists them with paths such as
			// levelComplete/KILLS.
			StatLabels(Add<LevelCompleteScreen>(m, "levelComplete", 0, 0, false).transform, E.KILLS, E.ACCURACY, E.MONEY, E.XP, E.DON_IS_PROUD);
			LevelFailedScreen failed = Add<LevelFailedScreen>(m, "levelFailed", 0, 0, false);
			menu.levelFailedScreen = failed.gameObject;
			StatLabels(failed.transform, E.KILLS, E.ACCURACY, E.MONEY, E.XP);

			BuildHud(m);

			InviteScreen invite = Add<InviteScreen>(m, "invite", 0, 0, false);
			// 20 rows, the same count as the entries in Settings.claimedInvite.
			invite.rows = Many<FacebookInvite>(invite.transform, "row", 20);
			GameObject invite2 = Child(m, "invite2", 0, 0, false);
			menu.inviteScreen2 = invite2;
			invite.list = Child(invite2.transform, "list");
			invite.rightAnchor = Child(invite2.transform, "rightAnchor", 3, 0);
			invite.inviteSelectedBtn = Add<AVtk2dButton>(invite2.transform, "inviteSelectedBtn");
			invite.inviteAllBtn = Add<AVtk2dButton>(invite2.transform, "inviteAllBtn");
			invite.listBackBtn = Add<AVtk2dButton>(invite2.transform, "listBackBtn");
			// The friend row template lives under prefabs, not in the menu.
			FacebookInviteSelector friend = Add<FacebookInviteSelector>(prefabs.transform, "friend");
			friend.tickBox = Add<AVtk2dSelectButton>(friend.transform, "tickBox");
			friend.tickBox.gameObject.AddComponent<tk2dSprite>();
			friend.tickBox.selectedImage = "tick";

			Add<DailyRewardScreen>(m, "dailyReward", 0, 0, false);
			Add<AVInterstitial>(m, "interstitial", 0, 0, false);
			menu.rate1 = Add<Rate1>(m, "rate1", 0, 0, false).gameObject;
			menu.rate2 = Add<Rate2>(m, "rate2", 0, 0, false).gameObject;
			menu.restoreComplete = Popup(m, "restoreComplete");
			menu.purchaseFailed = Popup(m, "purchaseFailed");
			menu.webAd = Child(m, "webAd", 0, 0, false);
		}

		void BuildShop(Transform m, MapScreen map)
		{
			ShopScreen shop = Add<ShopScreen>(m, "shop", 0, 0, false);
			menu.shopScreen = shop.gameObject;
			Transform s = shop.transform;
			GunUpgradesTab guns = Add<GunUpgradesTab>(s, "gunTab");
			JeepUpgradesTab jeep = Add<JeepUpgradesTab>(s, "jeepTab", 0, 0, false);
			HenchmenTab hench = Add<HenchmenTab>(s, "henchTab", 0, 0, false);
			DropItemsTab drops = Add<DropItemsTab>(s, "dropTab", 0, 0, false);
			shop.tabGunUpgrades = guns.gameObject;
			shop.tabJeepUpgrades = jeep.gameObject;
			shop.tabHenchmen = hench.gameObject;
			shop.tabDropItems = drops.gameObject;
			// Panel counts come from the Settings level arrays (8, 9, 7 and 7). Panel gives each
			// one a button, a sprite and its index as position, and the first panel becomes the
			// current one.
			guns.currentPanel = Many<GunPanel>(guns.transform, "gun", Settings.gunLevel.Length, (p, i) => p.position = Panel(p, i))[0];
			jeep.currentPanel = Many<JeepPanel>(jeep.transform, "jeep", Settings.turretLevel.Length, (p, i) => p.position = Panel(p, i))[0];
			hench.currentPanel = Many<HenchmenPanel>(hench.transform, "hench", Settings.henchLevel.Length, (p, i) => p.position = Panel(p, i))[0];
			drops.currentPanel = Many<DropItemsPanel>(drops.transform, "drop", Settings.dropLevel.Length, (p, i) => p.position = Panel(p, i))[0];
			guns.upgradeTutorial = shop.upgradeTutiorial = Child(s, "upgradeTutiorial");
			jeep.tutorial = shop.shieldTutiorial = Child(s, "shieldTutiorial");
			shop.buyMG42 = Popup(s, "buyMG42", "later");
			shop.buyMG42Btn = Add<AVtk2dButton>(shop.buyMG42.transform, "buyMG42Btn");
			// Replaces the single close button that Popup made with both buttons. ClosePopup
			// subscribes in Start, so this list must be set before Start runs.
			shop.buyMG42.GetComponent<ClosePopup>().closeButtons = new AVtk2dButton[] { shop.buyMG42Btn, shop.buyMG42.transform.Find("later").GetComponent<AVtk2dButton>() };
			Add<ShopPopup>(s, "popup");
			TruckPreview preview = Add<TruckPreview>(s, "truckPreview");
			// One blank per turret position past the shield (8), and one armour blank per shield
			// level (5).
			preview.turrets = Blanks(preview.transform, "turret", Settings.turretLevel.Length - 1);
			preview.armour = Blanks(preview.transform, "armour", Settings.turretCost[0].Length);

			// The map's marks of what a level unlocks open the shop at that item.
			Unlocks((panel, position, level) =>
			{
				// Names are "unlock" + panel + the 1-based position, the same names that
				// UnlockCircle's items get in BuildGame.
				mapunlockitem item = Add<mapunlockitem>(map.transform, "unlock" + panel + (position + 1));
				item.level = level;
				item.targetPanel = panel;
				item.position = position;
			});
		}

		void BuildHud(Transform m)
		{
			hud = Add<HUD>(m, "HUD", 0, 0, false);
			menu.HUD = hud.gameObject;
			Transform h = hud.transform;
			hud.reloadBtn = Add<AVtk2dButton>(h, "reloadBtn", 5.5f, -3);
			hud.dropBtn = Add<AVtk2dButton>(h, "dropBtn", -5.5f, -3);
			hud.airBtn = Add<AVtk2dButton>(h, "airBtn", -4.2f, -3);
			hud.pauseBtn = Add<AVtk2dButton>(h, "pauseBtn", -5.8f, 3.1f);
			hud.pauseScreen = Child(h, "pauseScreen");
			hud.resumeBtn = Add<AVtk2dButton>(hud.pauseScreen.transform, "resumeBtn");
			hud.quitBtn = Add<AVtk2dButton>(hud.pauseScreen.transform, "quitBtn", 0, -1);
			RepairKitPanel repair = Add<RepairKitPanel>(h, "repairScreen");
			hud.repairScreen = repair.gameObject;
			repair.buyRepairPanel = Popup(repair.transform, "buyRepairPanel", "no");
			repair.buyYesBtn = Add<AVtk2dButton>(repair.buyRepairPanel.transform, "buyYesBtn");
			// As with buyMG42, both the yes and no buttons close the panel.
			repair.buyRepairPanel.GetComponent<ClosePopup>().closeButtons = new AVtk2dButton[] { repair.buyYesBtn, repair.buyRepairPanel.transform.Find("no").GetComponent<AVtk2dButton>() };
		}

		void BuildGame()
		{
			// The game reads menu and menuCamera, so BuildMenu must have run first.
			Transform g = Child(root.transform, "Game", 0, 0, false).transform;
			game = g.gameObject.AddComponent<Game>();
			menu.game = g.gameObject;
			gameCamera = Add<Camera>(g, "camera");
			gameCamera.transform.localPosition = new Vector3(0, 0, -10);
			gameCamera.gameObject.AddComponent<tk2dCamera>();
			game.gameCamera = gameCamera;
			game.menuCamera = menuCamera;
			GameObject road = Child(g, "road");
			road.transform.localPosition = new Vector3(0, 0, 5);
			// A 30 by 12 collider on BACK_LAYER, at z 5 behind the lanes.
			Collider(road, 30, 12, BACK_LAYER);
			// Each lane is a child of a set at x -1 with the given height: three ground lanes, two
			// air lanes, one boat lane and one rail lane.
			game.groundLanes = Lanes(g, "groundLanes", -1.2f, -1.8f, -2.4f);
			game.airLanes = Lanes(g, "airLanes", 2.2f, 1.4f);
			game.boatLanes = Lanes(g, "boatLanes", 0.4f);
			game.railLanes = Lanes(g, "railLanes", -0.4f);
			game.innocentLane = Child(g, "innocentLane", -1, 0);
			game.innocentStartPos = Child(game.innocentLane.transform, "innocentStartPos", 6, 0);

			game.truck = Child(g, "truck", 5.6f, -1.8f);
			Transform t = game.truck.transform;
			// Eight turrets, turret1 to turret8 in order; the fixed indexes used here and in
			// BuildPrefabs (4 to 7) depend on this order.
			game.turrets = new Turret[] { Add<Turret1>(t, "turret1"), Add<Turret2>(t, "turret2"), Add<Turret3>(t, "turret3"),
				Add<Turret4>(t, "turret4"), Add<Turret5>(t, "turret5"), Add<Turret6>(t, "turret6"), Add<Turret7>(t, "turret7"), Add<Turret8>(t, "turret8") };
			((Turret6)game.turrets[5]).end = Child(game.turrets[5].transform, "end", -3, 0);
			// One shield object per shield level, five in all.
			game.shields = Blanks(t, "shield", Settings.turretCost[0].Length);
			Add<TruckExplosion>(t, "truckExplosion");
			// Game turns defender1 on for henchman 0, whose level Defender2 reads (and defender2 for henchman 1, Defender1).
			game.defender1 = Add<Defender2>(t, "defender1", -1, 0.6f).gameObject;
			game.defender2 = Add<Defender1>(t, "defender2", -1.6f, 0.6f).gameObject;

			Gun gun = Add<Gun>(g, "gun");
			gun.gunAnimator = Add<GunAnimator>(gun.transform, "gunAnimator");
			gun.gunAnimator.animator = Add<Animator>(gun.gunAnimator.transform, "animator");
			gun.gunAnimator.animator.entryState = "Aim";
			// A shot lasts as long as the gun's rate allows (GunAnimator plays "GunShot" + gun).
			for (int i = 0; i < Settings.gunRate.Length; i++) gun.gunAnimator.animator.stateLengths["GunShot" + i] = 1 / Settings.gunRate[i];

			game.boxDrop = Child(g, "boxDrop", 0, 0.5f);
			game.boxDrop.AddComponent<WoodenBox>().box = Shootable<Box>(game.boxDrop.transform, "box");
			// Same order as the henchmen rows 2 to 6 in Settings.
			game.airSupport = new AirSupport[] { Add<Air1>(g, "air1", 0, 2.6f), Add<Air2>(g, "air2", 0, 2.6f), Add<Air3>(g, "air3", 0, 2.6f),
				Add<Air5>(g, "air5", 0, 2.6f), Add<Air4>(g, "air4", 0, 2.6f) };
			ExplosiveBarrels barrels = Add<ExplosiveBarrels>(g, "barrels", 1, -1.6f);
			barrels.barrel1 = Shootable<ExplosiveBarrel>(barrels.transform, "barrel1");
			barrels.barrel2 = Shootable<ExplosiveBarrel>(barrels.transform, "barrel2");
			barrels.barrel2.transform.localPosition = new Vector3(-1.5f, 0, 0);
			Oil oil = Add<Oil>(g, "oil", 1, -1.8f);
			oil.gameObject.AddComponent<tk2dSpriteAnimator>();
			// The order matches the drop tables in Settings; BuildPrefabs reads index 2 as the
			// barrels.
			game.dropItem = new DropItem[] { Add<Grenade>(g, "grenade"), oil, barrels, Add<Spikes>(g, "spikes"), Add<Smoke>(g, "smoke"),
				Add<Molotov>(g, "molotov"), Add<Rocket>(g, "rocket") };
			Add<Explosion>(g, "explosion");
			Add<Explosion2>(g, "explosion2");
			MolotovFire fire = Add<MolotovFire>(g, "molotovFire", 0, -1.8f);
			fire.flames = Array.ConvertAll(Blanks(fire.transform, "flame", 4), f => f.AddComponent<tk2dSprite>());
			UnlockCircle circle = Add<UnlockCircle>(g, "unlockCircle");
			circle.gameCamera = gameCamera;
			// One slot for each level number from 0 to 100, so unlockItems[level] works for any
			// level in the tables.
			circle.unlockItems = new GameObject[Settings.record.Length + 1];
			circle.mover = Add<AVtk2dButton>(circle.transform, "mover");
			Unlocks((panel, position, level) => circle.unlockItems[level] = Child(circle.mover.transform, "unlock" + panel + (position + 1)));
			// Five parallax managers, each with one layer.
			game.parallaxManager = Array.ConvertAll(Blanks(g, "parallax", 5), p => p.AddComponent<ParallaxManager>());
			Array.ForEach(game.parallaxManager, p => p.parallax = new Parallax[] { Add<Parallax>(p.transform, "layer") });
		}

		void BuildPrefabs()
		{
			// Reads game.boxDrop, game.dropItem and game.turrets, so BuildGame must have run
			// first.
			Transform p = prefabs.transform;
			// One explosion object serves as the explosion prefab for the bomb, the box and both
			// barrels.
			GameObject explosion = Add<SmallExplosion>(p, "smallExplosion").gameObject;
			explosion.AddComponent<tk2dSpriteAnimator>();
			Bomb bomb = Add<Bomb>(p, "bomb");
			bomb.explosionPrefab = explosion;
			BoxReward reward = Add<BoxReward>(p, "boxReward");
			reward.sprites = new tk2dSprite[] { Add<tk2dSprite>(reward.transform, "sprite") };
			Box box = game.boxDrop.GetComponent<WoodenBox>().box;
			box.explosionPrefab = explosion;
			box.rewardPrefab = reward.gameObject;
			ExplosiveBarrels barrels = (ExplosiveBarrels)game.dropItem[2];
			barrels.barrel1.explosionPrefab = barrels.barrel2.explosionPrefab = explosion;
			GameObject flame = Add<LazerLazer>(p, "flame").gameObject;
			flame.AddComponent<tk2dSprite>();
			GameObject rocket = Add<RocketRocket>(p, "rocket").gameObject;
			rocket.AddComponent<tk2dSprite>();
			// Turret5 gets the flame; Turret7 and Turret8 share the rocket and this explosion.
			GameObject boom = Add<tk2dSpriteAnimator>(p, "turretExplosion").gameObject;
			((Turret5)game.turrets[4]).flamePrefab = flame;
			((Turret7)game.turrets[6]).rocketPrefab = ((Turret8)game.turrets[7]).rocketPrefab = rocket;
			((Turret7)game.turrets[6]).explosionPrefab = ((Turret8)game.turrets[7]).explosionPrefab = boom;

			// Ordered by enemyID.
			game.enemyPrefabs = new Enemy[] { Shootable<Biker>(p), Shootable<RedCar>(p), Shootable<BlackLongCar>(p),
				Shootable<PurpleYellowCar>(p), Shootable<BlackCar>(p), Shootable<PurpleCar>(p), Shootable<DoubleBiker>(p),
				Shootable<YellowTruck>(p), Shootable<SilverCar>(p), Shootable<BlackHearse>(p), Shootable<SkullTruck>(p),
				Shootable<YellowBiPlane>(p), Shootable<GreenHeli>(p), Shootable<GreenBomber>(p), Shootable<SilverHeli>(p),
				Shootable<FanBoat>(p), Shootable<GreyArmyBoat>(p), Shootable<Speedboat>(p), Shootable<BigArmyBoat>(p),
				Shootable<BrownTrain>(p), Shootable<GreenYellowTrain>(p), Shootable<GreyTrain>(p) };
			((GreenBomber)game.enemyPrefabs[13]).bombPrefab = bomb.gameObject;
			// Five bosses, whose colliders are widened to 2.5 by 1.2 from the 1.6 by 0.8 that
			// Shootable gives.
			game.bossPrefabs = new Boss[] { Shootable<ArmouredHearse>(p), Shootable<ArmouredHeli>(p), Shootable<GoldSedan>(p),
				Shootable<ArmouredBoat>(p), Shootable<ArmouredTrain>(p) };
			Array.ForEach(game.bossPrefabs, b => b.myCollider.GetComponent<BoxCollider>().size = new Vector3(2.5f, 1.2f, 0.2f));
			// Innocents are kept as GameObjects, in this order.
			game.innocentPrefabs = Array.ConvertAll(new Shootable[] { Shootable<Scooter>(p), Shootable<GreenCar>(p), Shootable<MiniCar>(p),
				Shootable<MiniVan>(p), Shootable<Bus>(p), Shootable<RedCarInnocent>(p), Shootable<FireTruck>(p), Shootable<Ambulance>(p),
				Shootable<Tanker>(p) }, s => s.gameObject);
		}

		// A shootable thing with its collider where its sprite is, on the enemy layer, and its centre.
		static T Shootable<T>(Transform parent, string name = null) where T : Shootable
		{
			// Without a name, the type's name is used, e.g. Biker.
			T s = Add<T>(parent, name ?? typeof(T).Name);
			// The collider and the centre both sit 0.3 above the object's origin.
			s.myCollider = Child(s.transform, "collider", 0, 0.3f);
			Collider(s.myCollider, 1.6f, 0.8f, ENEMY_LAYER);
			GameObject center = Child(s.transform, "center", 0, 0.3f);
			// T is generic, so the cast goes through Shootable before reaching Enemy.
			if (s is Enemy) ((Enemy)(Shootable)s).center = center;
			if (s is Innocent) ((Innocent)(Shootable)s).center = center;
			// Boxes and barrels can be shot while their drop plays.
			if (s is Box) ((Box)(Shootable)s).animator = Long(s.gameObject.AddComponent<Animator>());
			if (s is ExplosiveBarrel) ((ExplosiveBarrel)(Shootable)s).animator = Long(s.gameObject.AddComponent<Animator>());
			return s;
		}

		static Animator Long(Animator animator)
		{
			animator.stateLength = 6;
			return animator;
		}

		// Every item that a level unlocks: its shop tab, its position there and the level that opens it.
		static void Unlocks(Action<mapunlockitem.ShopPanel, int, int> each)
		{
			// Table order gives the ShopPanel values 0 to 3. Entries of 0 are skipped, so these
			// tables yield 6 guns, 7 turrets and 6 henchmen, 19 calls in all, and none for drops.
			int[][] tables = { Settings.gunLevelUnlock, Settings.turretLevelUnlock, Settings.henchLevelUnlock, Settings.dropLevelUnlock };
			for (int panel = 0; panel < tables.Length; panel++)
			{
				for (int i = 0; i < tables[panel].Length; i++)
				{
					if (tables[panel][i] > 0) each((mapunlockitem.ShopPanel)panel, i, tables[panel][i]);
				}
			}
		}

		// A shop panel is a button with its background sprite; gives its position.
		static int Panel(Component panel, int position)
		{
			panel.gameObject.AddComponent<AVtk2dButton>();
			panel.gameObject.AddComponent<tk2dSprite>();
			return position;
		}

		static GameObject Lanes(Transform parent, string name, params float[] heights)
		{
			// Lane sets sit at x -1, and their lanes are named lane1, lane2 and so on.
			GameObject lanes = Child(parent, name, -1, 0);
			for (int i = 0; i < heights.Length; i++) Child(lanes.transform, "lane" + (i + 1), 0, heights[i]);
			return lanes;
		}

		static GameObject[] Blanks(Transform parent, string prefix, int count)
		{
			GameObject[] items = new GameObject[count];
			// Names are 1-based: prefix1 to prefixN.
			for (int i = 0; i < count; i++) items[i] = Child(parent, prefix + (i + 1));
			return items;
		}

		static GameObject Popup(Transform parent, string name, string closeButton = "ok")
		{
			// The close button is placed at local (0, -1).
			GameObject popup = Child(parent, name, 0, 0, false);
			popup.AddComponent<ClosePopup>().closeButtons = new AVtk2dButton[] { Add<AVtk2dButton>(popup.transform, closeButton, 0, -1) };
			return popup;
		}

		static AudioSource Music(Transform parent, string name)
		{
			AudioSource music = Add<AudioSource>(parent, name);
			// A looping 120-second clip named after its source.
			music.clip = new AudioClip { name = name, length = 120 };
			music.loop = true;
			return music;
		}

		SettingsSlider Slider(Transform parent, string name, float y)
		{
			SettingsSlider slider = Add<SettingsSlider>(parent, name, 0, y);
			// The collider is 4.5 wide, a little more than the 4-unit span from minX to maxX.
			Collider(slider.gameObject, 4.5f, 0.6f, 0);
			slider.uiitem = slider.gameObject.AddComponent<tk2dUIItem>();
			slider.minX = -2;
			slider.maxX = 2;
			// Reads menuCamera, so that must already be set.
			slider.cam = menuCamera;
			return slider;
		}

		static void StatLabels(Transform parent, params E[] texts)
		{
			// Each label is named after its enum value and shows that text.
			foreach (E text in texts) Add<AVLanguageText>(parent, text.ToString()).currentText = text;
		}
	}
}
