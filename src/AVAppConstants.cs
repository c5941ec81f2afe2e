public static class AVAppConstants
{
	public static bool CompileForAmazonAppStore = false;
	public static AVInAppID[] InAppPurchases = new AVInAppID[] { new AVInAppID("bundle") };
}
