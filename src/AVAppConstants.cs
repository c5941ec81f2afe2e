/// <summary>
/// Holds a store flag, false by default, and seven in-app purchase IDs: one bundle, three money,
/// three xp.
/// </summary>
public static class AVAppConstants
{
	public static bool CompileForAmazonAppStore = false;
	public static AVInAppID[] InAppPurchases = new AVInAppID[] { new AVInAppID("bundle"),
		new AVInAppID("money1"), new AVInAppID("money2"), new AVInAppID("money3"), new AVInAppID("xp1"), new AVInAppID("xp2"), new AVInAppID("xp3") };
}
