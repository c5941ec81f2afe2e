// Stands in for the company's shared in-app billing service (AVInAppUnity, AVInAppID): it answers unpaid,
// a purchase fails and a restore finds nothing.
using System;

public class AVInAppID
{
	internal readonly string productId;

	public AVInAppID(string productId) { this.productId = productId; }
}

public class AVInAppUnity
{
	public static readonly AVInAppUnity Instance = new AVInAppUnity();
	public event Action<AVInAppID> PurchaseFailedHandle;
	public event Action OnRestoreComplete;

	public void RequestPurchasePrices() { Console.WriteLine("[Billing] request prices"); }

	public void RequestPurchase(AVInAppID id)
	{
		Console.WriteLine("[Billing] purchase " + id.productId + ": failed");
		PurchaseFailedHandle?.Invoke(id);
	}

	public void RestorePurchases()
	{
		Console.WriteLine("[Billing] restore purchases: nothing found");
		OnRestoreComplete?.Invoke();
	}
}
