/// <summary>
/// Holds tuning tables. Regular enemy rows are indexed by enemyID 0 to 21, boss rows by -enemyID -
/// 1 (0 to 4), and innocent rows run 0 to 8, with each array parallel to the others in its group.
/// Enemy.MyStart reads one entry from each regular or boss table; for enemyID 4 that is speed 1,
/// damage 20, shot interval 1, health 112, value 10 and exp 1.
/// </summary>
public class EnemyStats
{
	/// <summary>
	/// Rarity tiers, assigned to each innocent in innocentProbability.
	/// </summary>
	public enum Chances {
		VERY_COMMON,
		COMMON,
		RARE,
		VERY_RARE
	}

	/// <summary>
	/// Local x units per second, since Enemy.MyUpdate adds speed × Time.deltaTime.
	/// </summary>
	public static float[] speed = new float[] {
		1, 2, 1, 1, 1, 1, 3, 1, 1, 1, 2, 2, 2, 3,  2,  4,   3, 4, 2,  2,  1,    1
	};

	public static float[] damage = new float[] {
		6, 8, 10, 12, 20, 24, 30, 25, 25, 28, 70, 28, 30, 32, 36, 28, 32, 40, 42, 60, 70, 100
	};

	/// <summary>
	/// Seconds between shots once the enemy has stopped; 0.5 means two shots a second.
	/// </summary>
	public static float[] shotInterval = new float[] {
		1,1,1,1,1,1,0.5f,1,0.5f, 1, 4, 1, 1, 2, 1, 0.5f,1,1,  2,  1,  2,  3
	};

	/// <summary>
	/// Also sets maxHealth, so half-death triggers at half these values, e.g. 325 for row 19.
	/// </summary>
	public static int[] health = new int[] {
		24,52,60,84,112,120,42,152,160,220,400,160,200,240,500,160, 240,500,800,650, 800, 1000
	};

	public static int[] value = new int[] {
		10,10,10,10, 10, 10, 10, 10,10, 10, 50, 10, 10, 50, 50, 10,10, 10, 50, 50, 50, 50
	};

	public static int[] exp = new int[] {
		1,1,1,1,1, 1, 1, 1,1, 1, 1, 1, 1, 1, 1,1,1, 1, 1, 1, 1, 1
	};

	public static float[] bossSpeed = new float[] {
		1, 2, 2.5f, 3, 4
	};

	public static float[] bossDamage = new float[] {
		1, 2, 3, 4, 5
	};

	public static float[] bossDamage2 = new float[] {
		20, 30, 40, 50, 60
	};

	public static float[] bossDamage3 = new float[] {
		20, 30, 40, 50, 60
	};

	public static float[] bossShotInterval = new float[] {
		0.5f, 0.5f, 7, 10, 12
	};

	public static float[] bossShot2Interval = new float[] {
		5,5,5,7,7
	};

	public static float[] bossShot3Interval = new float[] {10, 10, 10, 12, 12};

	public static int[] bossHealth = new int[] {
		600, 900, 1800, 6000, 10000
	};

	public static int[] bossValue = new int[] {
		1000, 3000, 5000, 7000, 10000
	};

	public static int[] bossValue2 = new int[] { 
		500, 1000, 1500, 2000, 2500
	};

	public static int[] bossExp = new int[] {
		100, 300, 500, 700, 10000
	};

	public static int[] bossExp2 = new int[] {
		25,50,100,150,200
	};

	public static float[] innocentSpeed = new float[] {
		2, 1, 1, 1, 1, // 5
		3, 2, 2, 1 // 9.
	};

	public static int[] innocentHealth = new int[] {
		12, 24, 30, 42, 56,
		60, 60, 50, 60
	};

	public static int[] innocentValue = new int[] {
		5, 5, 5, 10, 10,
		10, 10, 10, 10
	};

	public static Chances[] innocentProbability = new Chances[] {
		Chances.VERY_COMMON,
		Chances.VERY_COMMON,
		Chances.VERY_COMMON,
		Chances.COMMON,
		Chances.COMMON,

		Chances.COMMON,
		Chances.VERY_RARE,
		Chances.VERY_RARE,
		Chances.VERY_RARE
	};
}
