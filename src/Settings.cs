/*
 * Keeps the player's progress and statistics in static fields, and the shop's price, damage and
 * timing tables in static arrays indexed by item, then level. Sync lists every saved value once
 * and runs in one of three modes held in a shared field: the static constructor fills in a new
 * player's values, Load reads PlayerPrefs, and Save writes them and flushes. Int, Float and Str do
 * the work for each value. Bool and the array helpers build on Int and Str, storing 0/1 and
 * comma-joined strings.
 */
using System;
using UnityEngine;

// The player's state, saved in PlayerPrefs, and the game's tables.
public class Settings
{
	public const float FINISH_TIME = 2;

	// The player's state (a new player's values are in Sync).
	public static int money, level, maxHealth, repairKit, deaths, language;
	public static float exp, health, startHealth, sfx, musicVolume;
	public static int currentGun, currentTurret, currentAirSupport, currentDropItem;
	/// <summary>
	/// Sync gives a new player level 0 for gun 0 and drop 0, and -1 for the rest. An owned level is
	/// used directly as a column index into the tables, as Turret1 does with
	/// turretDamage[1][turretLevel[1]].
	/// </summary>
	public static int[] gunLevel, turretLevel, henchLevel, dropLevel, dropCount, record;
	public static bool completedTutorial, completedAirTutorial, completedBarrelTutorial, completedShieldTutorial, completedUpgradeTutorial;
	public static bool shownMG42, unlockedRockets, rated;
	/// <summary>
	/// Sync gives these 7, 26 and 20 entries for a new player.
	/// </summary>
	public static bool[] dropTutorialed, achievementCompleted, claimedInvite;
	public static long lastDailyReward;

	// Statistics for the achievements and the glory screen.
	public static int totalEnemyKills, totalCivilianKills, fireTruckKills, oilTankerKills, boxesDestroyed;
	public static int bulletsFired, bulletsHit, totalGold, totalExp;
	public static int levelsNoDamage, levelsWith100Acc, levelsWithoutShooting, grenadeOnlyLevels;
	public static int[] dropsUsed;
	public static float distanceTraveled;

	// The level being played (not saved).
	public static int statKills, statEnemyKills, statHits, statMiss, statMoney, statXP;

	// Guns [gun][level]: M3, Magnum, Winchester, MP40, Shotgun, Lanchester, Thompson, MG42.
	// gunCost[g][0] buys the gun, gunCost[g][l] upgrades it to level l.
	public static int[][] gunCost = new int[][] {
		new int[] {0, 150, 300, 600, 1200, 2400},
		new int[] {400, 400, 800, 1600, 3200, 6400},
		new int[] {800, 800, 1600, 3200, 6400, 12800},
		new int[] {1500, 1500, 3000, 6000, 12000, 24000},
		new int[] {2500, 2500, 5000, 10000, 20000, 40000},
		new int[] {4000, 4000, 8000, 16000, 32000, 64000},
		new int[] {6000, 6000, 12000, 24000, 48000, 96000},
		new int[] {8000, 8000, 16000, 32000, 64000, 128000}
	};
	/// <summary>
	/// Six columns per gun, levels 0 to 5, in the same row order as gunCost; gunLevel[g] picks the
	/// column.
	/// </summary>
	public static int[][] gunDamage = new int[][] {
		new int[] {10, 12, 14, 17, 20, 24},
		new int[] {25, 30, 36, 43, 52, 62},
		new int[] {40, 48, 58, 70, 84, 100},
		new int[] {15, 18, 22, 26, 31, 37},
		new int[] {60, 72, 86, 104, 125, 150},
		new int[] {22, 26, 31, 37, 44, 53},
		new int[] {28, 34, 41, 49, 59, 71},
		new int[] {36, 43, 52, 62, 75, 90}
	};
	public static int[][] clipSize = new int[][] {
		new int[] {8, 9, 10, 11, 12, 14},
		new int[] {6, 6, 7, 7, 8, 8},
		new int[] {5, 5, 6, 6, 7, 8},
		new int[] {20, 22, 24, 26, 28, 32},
		new int[] {4, 5, 5, 6, 6, 8},
		new int[] {25, 28, 30, 32, 35, 40},
		new int[] {30, 33, 36, 40, 45, 50},
		new int[] {50, 60, 70, 80, 90, 100}
	};
	// Milliseconds.
	public static int[][] gunReload = new int[][] {
		new int[] {1000, 950, 900, 850, 800, 700},
		new int[] {1200, 1100, 1000, 900, 800, 700},
		new int[] {1400, 1300, 1200, 1100, 1000, 900},
		new int[] {1500, 1400, 1300, 1200, 1100, 1000},
		new int[] {1600, 1500, 1400, 1300, 1200, 1100},
		new int[] {1800, 1700, 1600, 1500, 1400, 1300},
		new int[] {2000, 1900, 1800, 1700, 1600, 1500},
		new int[] {2400, 2300, 2200, 2100, 2000, 1900}
	};
	// Shots per second.
	public static float[] gunRate = new float[] {4, 2, 1.5f, 8, 1.5f, 9, 10, 12};
	// The level that unlocks a gun (0: unlocked with XP only).
	public static int[] gunLevelUnlock = new int[] {0, 3, 8, 15, 25, 35, 50, 0};
	/// <summary>
	/// One entry per gun, eight in all, like gunLevelUnlock.
	/// </summary>
	public static int[] gunXPCost = new int[] {0, 50, 100, 150, 250, 350, 500, 800};

	// Jeep [position][level]: shield, machine gun, cannon, flame thrower, big machine gun, lazer, tesla coil,
	// rocket launcher, missiles. The shield's "damage" is the health it adds; the rocket launcher
	// and the missiles take their first level for turretXPCost in XP.
	public static int[][] turretCost = new int[][] {
		new int[] {300, 300, 600, 1200, 2400},
		new int[] {400, 400, 800, 1600, 3200},
		new int[] {800, 800, 1600, 3200, 6400},
		new int[] {1500, 1500, 3000, 6000, 12000},
		new int[] {2500, 2500, 5000, 10000, 20000},
		new int[] {4000, 4000, 8000, 16000, 32000},
		new int[] {6000, 6000, 12000, 24000, 48000},
		new int[] {8000, 8000, 16000, 32000, 64000},
		new int[] {600, 10000, 20000, 40000, 80000}
	};
	/// <summary>
	/// Row 0 is the shield, so turret rows are offset by one: Turret1 reads row 1 through its
	/// Position of 1. Five columns, levels 0 to 4.
	/// </summary>
	public static int[][] turretDamage = new int[][] {
		new int[] {1000, 2000, 3000, 4000, 5000},
		new int[] {6, 8, 10, 12, 15},
		new int[] {40, 50, 60, 75, 90},
		new int[] {15, 20, 25, 30, 36},
		new int[] {12, 15, 18, 22, 26},
		new int[] {30, 38, 46, 56, 68},
		new int[] {30, 38, 46, 56, 68},
		new int[] {80, 100, 120, 150, 180},
		new int[] {100, 125, 150, 185, 220}
	};
	// Seconds between shots per level.
	public static float[] turret1Interval = new float[] {0.5f, 0.45f, 0.4f, 0.35f, 0.3f};
	/// <summary>
	/// Five entries, one per turret level; Turret1 waits Intervals[turretLevel[Position]] seconds
	/// after each shot.
	/// </summary>
	public static float[] turret2Interval = new float[] {2, 1.8f, 1.6f, 1.4f, 1.2f};
	public static float[] turret3Interval = new float[] {1, 0.9f, 0.8f, 0.7f, 0.6f};
	public static float[] turret4Interval = new float[] {0.3f, 0.27f, 0.24f, 0.21f, 0.18f};
	public static float[] turret5Interval = new float[] {1.5f, 1.35f, 1.2f, 1.05f, 0.9f};
	public static float[] turret7Interval = new float[] {3, 2.7f, 2.4f, 2.1f, 1.8f};
	public static float[] turret8Interval = new float[] {4, 3.6f, 3.2f, 2.8f, 2.4f};
	/// <summary>
	/// A 0 here means no level unlocks the item, so GameScene.Unlocks places no map mark for
	/// positions 7 and 8.
	/// </summary>
	public static int[] turretLevelUnlock = new int[] {1, 5, 10, 18, 28, 40, 55, 0, 0};
	public static int[] turretXPCost = new int[] {30, 50, 100, 150, 250, 350, 500, 800, 600};

	// Henchmen [position][level]: defender 1, defender 2, then the air supports Air1, Air2, Air3, Air5, Air4.
	public static int[][] henchCost = new int[][] {
		new int[] {500, 500, 1000, 2000, 4000},
		new int[] {1200, 1200, 2400, 4800, 9600},
		new int[] {1000, 1000, 2000, 4000, 8000},
		new int[] {2000, 2000, 4000, 8000, 16000},
		new int[] {3500, 3500, 7000, 14000, 28000},
		new int[] {5000, 5000, 10000, 20000, 40000},
		new int[] {7000, 7000, 14000, 28000, 56000}
	};
	/// <summary>
	/// Seven rows in the same order as henchCost, five levels each.
	/// </summary>
	public static int[][] henchDamage = new int[][] {
		new int[] {8, 10, 12, 15, 18},
		new int[] {15, 18, 22, 27, 32},
		new int[] {20, 25, 30, 36, 44},
		new int[] {30, 36, 44, 52, 62},
		new int[] {40, 48, 58, 70, 84},
		new int[] {50, 60, 72, 86, 104},
		new int[] {150, 190, 240, 300, 380}
	};
	// Seconds an air support stays.
	public static float[][] henchTime = new float[][] {
		new float[] {0, 0, 0, 0, 0},
		new float[] {0, 0, 0, 0, 0},
		new float[] {8, 9, 10, 11, 12},
		new float[] {8, 9, 10, 11, 12},
		new float[] {8, 9, 10, 11, 12},
		new float[] {8, 9, 10, 11, 12},
		new float[] {0, 0, 0, 0, 0}
	};
	// Seconds an air support takes to recharge.
	public static float[][] henchCooldown = new float[][] {
		new float[] {0, 0, 0, 0, 0},
		new float[] {0, 0, 0, 0, 0},
		new float[] {30, 27, 24, 21, 18},
		new float[] {30, 27, 24, 21, 18},
		new float[] {30, 27, 24, 21, 18},
		new float[] {30, 27, 24, 21, 18},
		new float[] {40, 36, 32, 28, 24}
	};
	/// <summary>
	/// Position 6 is 0, so Unlocks adds no map mark for it; the other six get marks.
	/// </summary>
	public static int[] henchLevelUnlock = new int[] {4, 12, 6, 20, 30, 45, 0};
	public static int[] henchXPCost = new int[] {50, 100, 80, 150, 250, 400, 600};
	public static float[] defender1Interval = new float[] {1.5f, 1.35f, 1.2f, 1.05f, 0.9f};
	public static float[] defender2Interval = new float[] {1, 0.9f, 0.8f, 0.7f, 0.6f};
	/// <summary>
	/// One fixed interval for each of Air1, Air2, Air3 and Air5, the same at every level.
	/// </summary>
	public static float air1Interval = 0.3f, air2Interval = 0.5f, air3Interval = 0.8f, air5Interval = 1;

	// Drop items: grenades, oil, explosive barrels, spikes, smoke, molotov, rockets.
	// A negative cost is a price in XP. dropUpgradeCost[d][l] upgrades from level l to l + 1.
	public static int[] dropCost = new int[] {100, 150, 200, 150, 150, 250, -20};
	/// <summary>
	/// Four steps per item, so levels run 0 to 4, matching the five columns of dropDamage and
	/// dropTime.
	/// </summary>
	public static int[][] dropUpgradeCost = new int[][] {
		new int[] {500, 1000, 2000, 4000},
		new int[] {600, 1200, 2400, 4800},
		new int[] {800, 1600, 3200, 6400},
		new int[] {700, 1400, 2800, 5600},
		new int[] {600, 1200, 2400, 4800},
		new int[] {900, 1800, 3600, 7200},
		new int[] {1200, 2400, 4800, 9600}
	};
	// Spikes and molotov: damage per second.
	public static int[][] dropDamage = new int[][] {
		new int[] {50, 65, 80, 100, 125},
		new int[] {0, 0, 0, 0, 0},
		new int[] {120, 150, 190, 240, 300},
		new int[] {150, 190, 240, 300, 380},
		new int[] {0, 0, 0, 0, 0},
		new int[] {30, 38, 46, 56, 68},
		new int[] {200, 250, 310, 390, 480}
	};
	public static float[][] dropTime = new float[][] {
		new float[] {0, 0, 0, 0, 0},
		new float[] {5, 6, 7, 8, 10},
		new float[] {0, 0, 0, 0, 0},
		new float[] {0, 0, 0, 0, 0},
		new float[] {5, 6, 7, 8, 10},
		new float[] {4, 5, 6, 7, 8},
		new float[] {0, 0, 0, 0, 0}
	};
	/// <summary>
	/// All zero, so Unlocks places no map marks for drop items.
	/// </summary>
	public static int[] dropLevelUnlock = new int[] {0, 0, 0, 0, 0, 0, 0};
	public static int[] dropXPCost = new int[] {0, 30, 40, 50, 60, 80, 100};
	public static float smokeTime = 10, spikeRadius = 1, explosiveBarrelExplosionRadius = 2;

	public static int ambulanceHealthValue = 500, repairCost = 100, repairAmount = 500, repairKitCost = 50;

	/// <summary>
	/// Sync's modes, kept in mode for the helpers.
	/// </summary>
	const int DEFAULTS = 0, LOAD = 1, SAVE = 2;
	/// <summary>
	/// Set by Sync before any helper runs. Int, Float and Str branch on it, so two Sync calls must
	/// not overlap.
	/// </summary>
	static int mode;

	/// <summary>
	/// Runs Sync(DEFAULTS) on first use of Settings, so every saved field and array holds a new
	/// player's value before Load is called. Nothing is read from PlayerPrefs here.
	/// </summary>
	static Settings()
	{
		Sync(DEFAULTS);
	}

	/// <summary>
	/// Sync stages each value through the PlayerPrefs setters; PlayerPrefs.Save then writes them
	/// out.
	/// </summary>
	public static void Save()
	{
		Sync(SAVE);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Replaces every saved field with its stored value, or with the new player's value for a key
	/// that was never saved.
	/// </summary>
	public static void Load()
	{
		Sync(LOAD);
	}

	// One line per saved value, with a new player's value: DEFAULTS sets that value, LOAD reads the saved
	// one (that value when none is saved yet), SAVE writes the current one.
	static void Sync(int m)
	{
		// Must come first, because each helper below branches on mode.
		mode = m;
		// In SAVE mode each helper returns the value it was given, so these assignments leave the
		// fields unchanged.
		money = Int("money", money, 0);
		exp = Float("exp", exp, 0);
		level = Int("level", level, 0);
		health = Float("health", health, 5000);
		startHealth = Float("startHealth", startHealth, 5000);
		maxHealth = Int("maxHealth", maxHealth, 5000);
		repairKit = Int("repairKit", repairKit, 0);
		deaths = Int("deaths", deaths, 0);
		language = Int("language", language, 0);
		sfx = Float("sfx", sfx, 1);
		musicVolume = Float("musicVolume", musicVolume, 1);
		currentGun = Int("currentGun", currentGun, 0);
		currentTurret = Int("currentTurret", currentTurret, -1);
		currentAirSupport = Int("currentAirSupport", currentAirSupport, -1);
		currentDropItem = Int("currentDropItem", currentDropItem, 0);
		// The default's length fixes each array's size for a new player: 8 guns, 9 jeep positions,
		// 7 henchmen and 7 drop items.
		gunLevel = Ints("gunLevel", gunLevel, new int[] {0, -1, -1, -1, -1, -1, -1, -1});
		turretLevel = Ints("turretLevel", turretLevel, new int[] {-1, -1, -1, -1, -1, -1, -1, -1, -1});
		henchLevel = Ints("henchLevel", henchLevel, new int[] {-1, -1, -1, -1, -1, -1, -1});
		dropLevel = Ints("dropLevel", dropLevel, new int[] {0, -1, -1, -1, -1, -1, -1});
		dropCount = Ints("dropCount", dropCount, new int[7]);
		// 100 level records, each -1, so any star count of 0 or more beats the record in
		// LevelCompleteScreen.SetStars.
		record = Ints("record", record, Array.ConvertAll(new int[100], i => -1));
		completedTutorial = Bool("completedTutorial", completedTutorial);
		completedAirTutorial = Bool("completedAirTutorial", completedAirTutorial);
		completedBarrelTutorial = Bool("completedBarrelTutorial", completedBarrelTutorial);
		completedShieldTutorial = Bool("completedShieldTutorial", completedShieldTutorial);
		completedUpgradeTutorial = Bool("completedUpgradeTutorial", completedUpgradeTutorial);
		shownMG42 = Bool("shownMG42", shownMG42);
		unlockedRockets = Bool("unlockedRockets", unlockedRockets);
		rated = Bool("rated", rated);
		dropTutorialed = Bools("dropTutorialed", dropTutorialed, 7);
		achievementCompleted = Bools("achievementCompleted", achievementCompleted, 26);
		claimedInvite = Bools("claimedInvite", claimedInvite, 20);
		// PlayerPrefs stores no long, so the value round-trips as text: DEFAULTS yields "0", LOAD
		// the saved string, and SAVE the current value's ToString.
		lastDailyReward = long.Parse(Str("lastDailyReward", lastDailyReward.ToString(), "0"));
		totalEnemyKills = Int("totalEnemyKills", totalEnemyKills, 0);
		totalCivilianKills = Int("totalCivilianKills", totalCivilianKills, 0);
		fireTruckKills = Int("fireTruckKills", fireTruckKills, 0);
		oilTankerKills = Int("oiilTankerKills", oilTankerKills, 0);
		boxesDestroyed = Int("boxesDestroyed", boxesDestroyed, 0);
		bulletsFired = Int("bulletsFired", bulletsFired, 0);
		bulletsHit = Int("bulletsHit", bulletsHit, 0);
		totalGold = Int("totalGold", totalGold, 0);
		totalExp = Int("totalExp", totalExp, 0);
		levelsNoDamage = Int("levelsNoDamage", levelsNoDamage, 0);
		levelsWith100Acc = Int("levelsWith100Acc", levelsWith100Acc, 0);
		levelsWithoutShooting = Int("levelsWithoutShooting", levelsWithoutShooting, 0);
		grenadeOnlyLevels = Int("grenadeOnlyLevels", grenadeOnlyLevels, 0);
		dropsUsed = Ints("dropsUsed", dropsUsed, new int[7]);
		distanceTraveled = Float("distanceTraveled", distanceTraveled, 0);
	}

	/// <summary>
	/// LOAD reads the key, or def when the key is absent; DEFAULTS ignores value and returns def;
	/// SAVE writes value and returns it.
	/// </summary>
	static int Int(string key, int value, int def)
	{
		if (mode == SAVE)
			PlayerPrefs.SetInt(key, value);
		else
			value = mode == LOAD ? PlayerPrefs.GetInt(key, def) : def;
		return value;
	}

	static float Float(string key, float value, float def)
	{
		if (mode == SAVE)
			PlayerPrefs.SetFloat(key, value);
		else
			value = mode == LOAD ? PlayerPrefs.GetFloat(key, def) : def;
		return value;
	}

	static string Str(string key, string value, string def)
	{
		if (mode == SAVE)
			PlayerPrefs.SetString(key, value);
		else
			value = mode == LOAD ? PlayerPrefs.GetString(key, def) : def;
		return value;
	}

	static bool Bool(string key, bool value)
	{
		// Stored as 1 or 0, and any stored number other than 1 reads as false.
		return Int(key, value ? 1 : 0, 0) == 1;
	}

	// An array is saved as one comma-joined string; the array returned is always a new one.
	static int[] Ints(string key, int[] value, int[] def)
	{
		// In LOAD the saved string decides the length, not def: a save holding "0,-1,-1" yields
		// three entries even where def has eight. value is only read in SAVE, so null is passed
		// otherwise.
		string s = Str(key, mode == SAVE ? Join(value) : null, Join(def));
		return Array.ConvertAll(s.Split(','), int.Parse);
	}

	static bool[] Bools(string key, bool[] value, int size)
	{
		// Stored as 0/1 through Ints; the default new int[size] gives size entries, all false.
		int[] a = Ints(key, mode == SAVE ? Array.ConvertAll(value, b => b ? 1 : 0) : null, new int[size]);
		return Array.ConvertAll(a, i => i == 1);
	}

	static string Join(int[] a)
	{
		// For example, {0, -1} becomes "0,-1".
		return string.Join(",", Array.ConvertAll(a, i => i.ToString()));
	}
}
