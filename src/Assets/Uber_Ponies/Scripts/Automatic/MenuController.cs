/*
 * Switches the game's UI between the title, map, shop, game, level-result and popup screens by
 * turning child GameObjects on and off, and runs ads, analytics, music and saving around each
 * switch. Start loads Settings before anything reads it, subscribes to purchase events, hides the
 * screens and starts the menu music. Each To... method hides the screens it leaves, shows its
 * target at a fixed local z, sets the banner and logs a page view, and most of them call
 * Settings.Save. The level-end screens also check achievements and swap the game music for the
 * menu music, and each can finish with TestInterstitial, whose ad choice depends on the static
 * toHouse counter.
 */
using System;
using UnityEngine;
using AVSharedScripts;

public class MenuController : MonoBehaviour {
	
	public 	GameObject 		game = null;
	public	GameObject		title = null;
	public	LevelCompleteScreen		levelCompleteScreen = null;
	public	GameObject		HUD = null;
	public	GameObject		glory = null;
	public	GameObject		levelFailedScreen = null;
	public	GameObject		shopScreen = null;
	public	GameObject		mapScreen = null;
	public	GameObject		purchaseScreen = null;
	public	SettingsScreen	settingsScreen = null;
	
	public	InviteScreen		inviteScreen = null;
	public	GameObject		inviteScreen2 = null;
	public	DailyRewardScreen	dailyReward = null;
	public	AVInterstitial	interstitial = null;
	
	public	GameObject		rate1 = null;
	public	GameObject		rate2 = null;
	
	public	AchievementChecker	achievementChecker = null;
	public	Camera menuCamera = null;
	public	AudioController		audioController = null;
	
	public	GameObject restoreComplete = null;
	/// <summary>
	/// Countdown shared by all MenuController instances: TestInterstitial lowers it on each call
	/// and shows the house interstitial when it reaches 0, then resets it to 3, so every third call
	/// shows the house ad and the other calls show AdMob.
	/// </summary>
	private static int toHouse = 3;
	public	GameObject	purchaseFailed = null;
	public	GameObject alreadyBought = null;
	public	GameObject noMoney = null;
	public	GameObject webAd = null;
	
	public GameObject levelLocked = null;
	/// <summary>
	/// Raises the level-locked popup to local z = 3 before showing it, the same z used by the rate
	/// and daily reward popups.
	/// </summary>
	public void ShowGetMobile() {
	levelLocked.transform.localPosition = new Vector3 (0, 0, 3f);
	levelLocked.SetActive (true);
	}
	public void ShowHouseInterstitial()
	{
		interstitial.transform.localPosition = new Vector3(0,0,2f); 
		interstitial.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Runs once when the menu first becomes active; the screen-switch methods below read the
	/// Settings state that is loaded here.
	/// </summary>
	void Start() {
		
		Application.targetFrameRate = 60;
		AVFacebook fb = AVFacebook.Instance;
	
		// Interstitials are created and the house ad XML is requested here at startup, so they can
		// be loaded before TestInterstitial first asks for one.
		AVAdMobManager.Instance.CreateAdMobInterstitials();
		
		
		AVHouseAdManager.Manager.GetXMLFromServer(true);
		
		AVAdMobManager.Instance.SetWebAd(webAd);
		
		AVInAppUnity Iaps = AVInAppUnity.Instance;
		// Subscribed before any purchase can be requested, so a failure or a restore reported at
		// any point raises its popup.
		Iaps.PurchaseFailedHandle+=OnPurchaseFailed;
		Iaps.RequestPurchasePrices();
		Iaps.OnRestoreComplete += OnRestore;
		// Settings.Load must come before LoadLanguage and the volume calls below, because both
		// read the loaded Settings values.
		Settings.Load();
		settingsScreen.LoadLanguage();
		
		
		// Make sure all screens are off.
		game.SetActive(false);
		glory.SetActive(false);
		
		levelCompleteScreen.gameObject.SetActive(false);
		HUD.SetActive(false);
		levelFailedScreen.SetActive(false);
		shopScreen.SetActive(false);
		mapScreen.SetActive (false);
		inviteScreen.gameObject.SetActive(false);
		inviteScreen2.SetActive(false);
		purchaseScreen.SetActive(false);
		settingsScreen.gameObject.SetActive(false);
		GoogleAnalytics.Instance.LogPageView("Title");
		
		dailyReward.gameObject.SetActive(false);
		interstitial.gameObject.SetActive(false);
		
		rate1.SetActive(false);
		rate2.SetActive(false);
		
		alreadyBought.SetActive(false);
		
		levelLocked.SetActive(false);
		
		// Get the menu music started.
		
		audioController.shopBgm.Play();
		// The saved volumes are applied only after the BGM starts, so the music plays at the
		// player's setting from the start.
		audioController.SetSfxVolume(Settings.sfx);
		audioController.SetMusicVolume(Settings.musicVolume);
		SetupNotifications();
		
		// Both result popups are placed at z = 1.09 and then hidden until OnRestore or
		// OnPurchaseFailed turns them on.
		restoreComplete.transform.localPosition = new Vector3(0,0,1.09f);
		restoreComplete.SetActive(false);
		
		purchaseFailed.transform.localPosition = new Vector3(0,0,1.09f);
		purchaseFailed.SetActive(false);
	}
	
	
	
	private void OnRestore()
	{
		restoreComplete.SetActive(true);
	}
	
	
	/// <summary>
	/// A failure popup is skipped while the restore popup is visible, so a restore flow shows only
	/// one message.
	/// </summary>
	private void OnPurchaseFailed(AVInAppID id)
	{
		if(!restoreComplete.activeSelf)
			purchaseFailed.SetActive(true);
	}
	
	void SetupNotifications()
	{
		// Builds the text of a local notification: the key suffix comes from Random.Range(1,7),
		// which returns 1 to 6, so one of "Notification 1" to "Notification 6" is chosen.
		string title = AVLanguageText.GetTranslation("Notfication Title");
		string text = AVLanguageText.GetTranslation("Notification "+UnityEngine.Random.Range(1,7));
		// Earlier notifications are cleared first, so only one is pending, set for the current
		// Unix time plus 345600 seconds.
		AVAndroidInterface.Notification.ClearNotifications();
		AVAndroidInterface.Notification.StartNotification((int)(MenuController.GetTime()+345600.0), title, text);
	}
	
	/// <summary>
	/// Adds the seconds to the UTC epoch and then converts the result to local time; for example, 0
	/// gives 1970-01-01 00:00 UTC, shown in the device's time zone.
	/// </summary>
	public static System.DateTime UnixTimeStampToDateTime( double unixTimeStamp )
	{
    // Unix timestamp is seconds past epoch
    System.DateTime dtDateTime = new System.DateTime(1970,1,1,0,0,0,0, System.DateTimeKind.Utc);
    dtDateTime = dtDateTime.AddSeconds( unixTimeStamp ).ToLocalTime();
    return dtDateTime;
	}
	
	public void ToRate1()
	{
		rate1.transform.localPosition = new Vector3(0,0,3f); 
		rate1.SetActive(true);
	}
	
	public void ToRate2()
	{
		rate2.transform.localPosition = new Vector3(0,0,3f); 
		rate1.SetActive(false);
		rate2.SetActive(true);
	}
	 /// <summary>
	 /// Seconds since 1970-01-01 measured against UtcNow, as a double; SetupNotifications truncates
	 /// it to int.
	 /// </summary>
	 public static double GetTime() {
        return (System.DateTime.UtcNow-new System.DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
    }
	
	public void ShowDailyReward()
	{
		dailyReward.transform.localPosition = new Vector3(0,0,3f); 
		dailyReward.gameObject.SetActive(true);
		dailyReward.Enable();
	}
	
	/// <summary>
	/// Hides the title and shows the first invite page; if Facebook is not logged in, a login
	/// starts right away.
	/// </summary>
	public void ToInviteScreen() {
		
		title.SetActive(false);
		inviteScreen.transform.localPosition = new Vector3(0,0,8f); 
		inviteScreen.gameObject.SetActive(true);
		inviteScreen2.SetActive(false);
		GoogleAnalytics.Instance.LogPageView("Invite");
		
		if(!AVFacebook.Instance.IsLoggedIn())
			AVFacebook.Instance.Login();
		
	
		Settings.Save();
	}
	
	/// <summary>
	/// Moves from the first invite page to the second; both pages use the same z of 8.
	/// </summary>
	public void ToInviteScreen2()
	{
		inviteScreen2.transform.localPosition = new Vector3(0,0,8f); 
		inviteScreen.gameObject.SetActive(false);
		inviteScreen2.SetActive(true);
		Settings.Save();	
	}
	
	
	// Settings open
	public void ToSettings() {
		Settings.Save();
		settingsScreen.gameObject.SetActive(true);
		title.SetActive(false);
		settingsScreen.transform.localPosition = new Vector3(0,0,8f); 
		
	
		AVAdMobManager.Instance.HideBanner();
		GoogleAnalytics.Instance.LogPageView("Settings");
		
	}
	
	void OnApplicationPause(bool pauseState) {
		
	}
	
	/// <summary>
	/// fromGame is true only when leaving gameplay directly, and only then is the game music
	/// swapped for the menu music; opened from the title, the menu music keeps playing.
	/// </summary>
	public void ToMap(bool fromGame = false) {
		audioController.stopAirSupport();
		Settings.Save();
		
		game.SetActive(false);
		glory.SetActive(false);
		title.SetActive(false);
		levelCompleteScreen.gameObject.SetActive(false);
		HUD.SetActive(false);
		levelFailedScreen.SetActive(false);
		shopScreen.SetActive(false);
		shopScreen.SetActive (false);
		mapScreen.SetActive (true);
	
		mapScreen.transform.localPosition = new Vector3(0,0,8f); 
		
		AVAdMobManager.Instance.ShowBanner();
		GoogleAnalytics.Instance.LogPageView("Map");
		if(fromGame)
		{
			audioController.shopBgm.Play();
			audioController.gameBgm.Stop();
		}
	}
	
	/// <summary>
	/// Hides every other screen and then shows the shop at z = 9, with the banner at the bottom
	/// center.
	/// </summary>
	public void ToShop() {
		Screen.showCursor = true;
		Settings.Save();
		game.SetActive(false);
		glory.SetActive(false);
		title.SetActive(false);
		levelCompleteScreen.gameObject.SetActive(false);
		HUD.SetActive(false);
		levelFailedScreen.SetActive(false);
		shopScreen.SetActive(false);
		mapScreen.SetActive (false);
		shopScreen.SetActive(true);
		shopScreen.transform.localPosition = new Vector3(0,0,9f); 
		
		AVAdMobManager.Instance.ShowBannerWithConfiguration(AVAdPositionConfiguration.eAdConfigBottomCenter);
		GoogleAnalytics.Instance.LogPageView("Shop");
	}
	
	/// <summary>
	/// The game is hidden first so play stops. The death counter is then increased and saved, and
	/// TestInterstitial runs each time, so failures count toward the ad rotation.
	/// </summary>
	public void ToLevelFailed() {
		audioController.stopAirSupport();
		Screen.showCursor = true;
		game.SetActive(false);
		levelFailedScreen.SetActive(true);
		levelFailedScreen.transform.localPosition = new Vector3(0,0,8f); 
		HUD.SetActive(false);
		
		AVAdMobManager.Instance.ShowBannerWithConfiguration(AVAdPositionConfiguration.eAdConfigBottomCenter);
		GoogleAnalytics.Instance.LogPageView("Level Failed");
		achievementChecker.CheckAchievements();
		
		audioController.shopBgm.Play();
		audioController.gameBgm.Stop();
		Settings.deaths++;
		Settings.Save();
		TestInterstitial();
	}
	
	/// <summary>
	/// The purchase screen opens as an overlay at z = 2 without hiding the current screen. Its back
	/// button hides it and shows the banner again.
	/// </summary>
	public void ToIAPS() {
		Screen.showCursor = true;
		Settings.Save();
		purchaseScreen.transform.localPosition = new Vector3(0,0,2f); 
		purchaseScreen.SetActive(true);
		AVAdMobManager.Instance.HideBanner();
		GoogleAnalytics.Instance.LogPageView("IAPs");
	}
	
	/// <summary>
	/// stars is passed through to the level-complete screen as it is. The order matters: the screen
	/// is shown, the stars are set, and then achievements are checked.
	/// </summary>
	public void ToLevelCompleteScreen(int stars) {
		audioController.stopAirSupport();
		Screen.showCursor = true;
		game.SetActive(false);
		levelCompleteScreen.gameObject.SetActive(true);
		levelCompleteScreen.SetStars(stars);
		levelCompleteScreen.transform.localPosition = new Vector3(0,0,8f); 
		HUD.SetActive(false);
		
		AVAdMobManager.Instance.ShowBannerWithConfiguration(AVAdPositionConfiguration.eAdConfigBottomCenter);
		GoogleAnalytics.Instance.LogPageView("Level Complete");
		achievementChecker.CheckAchievements();
		
		if(AVFacebook.Instance.IsLoggedIn())
		{
			// The reported level is the highest index in Settings.record whose value is not -1;
			// for record {5,3,-1,-1} the loop ends at level 1 and publishes 2, and if every entry
			// is -1 it publishes 0.
			int level =-1;
			for(int i=0;i<Settings.record.Length;i++)
			{
				if(Settings.record[i]!=-1)
					level=i;
			}
			AVFacebook.Instance.PublishNewScore(level+1, true);
		}
		audioController.shopBgm.Play();
		audioController.gameBgm.Stop();
		
		// The rating prompt appears once, on the first completion with Settings.level at 6 or
		// above, and replaces the interstitial for that completion; the rated flag is saved at
		// once, so the prompt does not come back.
		if(Settings.level>=6 && !Settings.rated)
		{
			ToRate1();
			Settings.rated=true;
			Settings.Save();
		}
		else
			TestInterstitial();
		
		Settings.Save();
	}
	
	/// <summary>
	/// Trace from toHouse = 3: the 1st call leaves 2 and shows AdMob, the 2nd leaves 1 and shows
	/// AdMob, the 3rd leaves 0, shows the house ad and resets the counter to 3.
	/// </summary>
	private void TestInterstitial()
	{
		toHouse--;
		if(toHouse<=0)
		{
			ShowHouseInterstitial();
			toHouse=3;
		}
		else
		AVAdMobManager.Instance.ShowAbMobIntersitial();
	}
	
	/// <summary>
	/// The HUD is placed at z = 6 and shown together with the game. The banner is hidden and the
	/// menu music is swapped for the game music.
	/// </summary>
	public void ToGame() {
		Settings.Save();
		shopScreen.SetActive(false);
		title.SetActive(false);
		HUD.SetActive(true);
		mapScreen.SetActive (false);
		HUD.transform.localPosition = new Vector3(0,0,6f); 
		game.SetActive(true);
		
		AVAdMobManager.Instance.HideBanner();
		GoogleAnalytics.Instance.LogPageView("Game");
		
		audioController.shopBgm.Stop();
		audioController.gameBgm.Play();
	}
	
	/// <summary>
	/// Hides the game and every menu screen, including settings and the invite page, then shows the
	/// title at z = 6 with no banner.
	/// </summary>
	public void ToTitle() {
		Screen.showCursor = true;
		
		Settings.Save();
		shopScreen.SetActive(false);
		game.SetActive(false);
		inviteScreen.gameObject.SetActive(false);
		levelCompleteScreen.gameObject.SetActive(false);
		glory.SetActive(false);
		title.SetActive(true);
		mapScreen.SetActive (false);
		title.transform.localPosition = new Vector3(0,0,6f); 
		HUD.SetActive(false);
		settingsScreen.gameObject.SetActive(false);
		
		
		
		AVAdMobManager.Instance.HideBanner();
		GoogleAnalytics.Instance.LogPageView("Title");
	}
	
	/// <summary>
	/// The glory screen takes the place of the game and the level-complete screen at z = 6, with no
	/// banner.
	/// </summary>
	public void ToGlory() {
		Settings.Save();
		game.SetActive(false);
		levelCompleteScreen.gameObject.SetActive(false);
		title.SetActive(false);
		glory.SetActive(true);
		glory.transform.localPosition = new Vector3(0,0,6f); 
		HUD.SetActive(false);
		
		AVAdMobManager.Instance.HideBanner();
		GoogleAnalytics.Instance.LogPageView("Glory");
	}
	
}
