// Stands in for the company's shared ad services (AVAdMobManager, AVAdPositionConfiguration, AVHouseAdManager, AVInterstitial):
// banners and interstitials are printed, no video is ever available, the house interstitial shows nothing and closes itself.
using System;
using UnityEngine;

public enum AVAdPositionConfiguration { eAdConfigBottomCenter }

public class AVAdMobManager
{
	public static readonly AVAdMobManager Instance = new AVAdMobManager();
	public event Action<string> OnNoVideo;
	public event Action<int> OnVideoReward;

	public void CreateAdMobInterstitials() { Console.WriteLine("[AdMob] create interstitials"); }
	public void SetWebAd(GameObject webAd) { Console.WriteLine("[AdMob] set web ad"); }
	public void ShowBanner() { Console.WriteLine("[AdMob] show banner"); }
	public void HideBanner() { Console.WriteLine("[AdMob] hide banner"); }
	public void ShowBannerWithConfiguration(AVAdPositionConfiguration position) { Console.WriteLine("[AdMob] show banner at " + position); }
	public void ShowAbMobIntersitial() { Console.WriteLine("[AdMob] show interstitial"); }

	public void ShowVideo()
	{
		Console.WriteLine("[AdMob] show video: no video available");
		OnNoVideo?.Invoke("no video");
	}
}

public class AVHouseAdManager
{
	public static readonly AVHouseAdManager Manager = new AVHouseAdManager();

	public void GetXMLFromServer(bool refresh) { Console.WriteLine("[HouseAds] fetch the house ads list"); }
}

public class AVInterstitial : MonoBehaviour
{
	void Update()
	{
		Console.WriteLine("[HouseAds] interstitial: nothing to show, closing");
		gameObject.SetActive(false);
	}
}
