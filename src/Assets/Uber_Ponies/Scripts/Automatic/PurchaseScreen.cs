/*
 * Purchase overlay: Start connects each button to an in-app purchase request or to a rewarded
 * video, and listens for the ad manager's reward and no-video events. Button to product index:
 * bundle is 0, money1–money3 are 1–3 and xp1–xp3 are 4–6 in AVAppConstants.InAppPurchases. Video
 * rewards are added straight to Settings.money.
 */
using UnityEngine;

public class PurchaseScreen : MonoBehaviour 
{
	public		AVtk2dButton		backBtn = null;
	public		AVtk2dButton		money1 = null;
	public		AVtk2dButton		money2 = null;
	public		AVtk2dButton		money3 = null;
	public		AVtk2dButton		xp1 = null;
	public		AVtk2dButton		xp2 = null;
	public		AVtk2dButton		xp3 = null;
	public		AVtk2dButton		bundle = null;
	public		AVtk2dButton		video = null;
	public		AVtk2dButton		restoreBtn = null;
	public GameObject errorWindow = null;
	public GameObject noVideoTxt = null;
	public GameObject loadingTxt = null;
	
	void Start() {
		AVAdMobManager.Instance.OnVideoReward+=VideoReward;
		restoreBtn.UIItem.OnClick+=RestoreClick;
		backBtn.UIItem.OnClick+=BackClick;
		video.UIItem.OnClick+=VideoClick;
		bundle.UIItem.OnClick+=BundleClick;
		money1.UIItem.OnClick+=delegate { AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[1]); };
		money2.UIItem.OnClick+=delegate { AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[2]); };
		money3.UIItem.OnClick+=delegate { AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[3]); };
		xp1.UIItem.OnClick+=delegate { AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[4]); };
		xp2.UIItem.OnClick+=delegate { AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[5]); };
		xp3.UIItem.OnClick+=delegate { AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[6]); };
		AVAdMobManager.Instance.OnNoVideo+=NoVideo;
		

	}
	
	/// <summary>
	/// The "loading" text shows only when the error string is exactly "loading" and the device has
	/// a network. Any other error, or no connection, shows the no-video text. The error window
	/// opens in both cases.
	/// </summary>
	void NoVideo(string error)
	{
		if(error=="loading" && Application.internetReachability!=NetworkReachability.NotReachable)
		{
			noVideoTxt.SetActive(false);
			loadingTxt.SetActive(true);
		}
		else
		{
			noVideoTxt.SetActive(true);
			loadingTxt.SetActive(false);
		}
		errorWindow.SetActive(true);
	}
	public void RestoreClick()
	{
	AVInAppUnity.Instance.RestorePurchases();
	}
	
	private void VideoReward(int amount)
	{
		Settings.money+=amount;
	}
	
	private void VideoClick()
	{
		Debug.Log("Click");

		AVAdMobManager.Instance.ShowVideo();
	}
	
	private void BundleClick()
	{
		AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[0]);
	}
	
	/// <summary>
	/// MenuController.ToIAPS hid the banner when this overlay opened, so closing the overlay shows
	/// the banner again at the bottom center.
	/// </summary>
	private void BackClick()
	{
		gameObject.SetActive(false);
		
		AVAdMobManager.Instance.ShowBannerWithConfiguration(AVAdPositionConfiguration.eAdConfigBottomCenter);
	}
	
	void Update() {
	
	}
}
