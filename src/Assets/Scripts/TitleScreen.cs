/*
 * A title menu that sends each button to a MenuController screen change and quits the application
 * on Escape. Enabling it offers the daily reward.
 */
using UnityEngine;

public class TitleScreen : MonoBehaviour {
	public AVtk2dButton startBtn;
	public AVtk2dButton gloryBtn;
	public AVtk2dButton topGangsterBtn;
	public AVtk2dButton settingsBtn;
	public AVtk2dButton moreBtn;
	public MenuController menuController;
	
	// Use this for initialization
	void Start () {
		startBtn.UIItem.OnClick += StartBtnClick;
		gloryBtn.UIItem.OnClick += GloryClick;
		topGangsterBtn.UIItem.OnClick += GangsterClick;
		settingsBtn.UIItem.OnClick += SettingsClick;
		moreBtn.UIItem.OnClick += MoreClick;
		OnEnable();
	}
	
	void MoreClick () {
		Debug.Log("click");
		AVAndroidInterface.HouseAds.ShowMoreGamesInMarketPlace();
	}
	
	/// <summary>
	/// The stored value is a binary DateTime. Any calendar-date difference from today shows the
	/// reward. Start calls this again, so on first activation the check runs twice.
	/// </summary>
	void OnEnable () {
		System.DateTime lastClaim = System.DateTime.FromBinary(Settings.lastDailyReward);
		System.DateTime currDate = System.DateTime.Now.Date;
		if(!currDate.Equals(lastClaim.Date)) {
			menuController.ShowDailyReward();
		}
	}
	
	void SettingsClick () {
		menuController.ToSettings();
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
	}
	
	void GangsterClick () {
		menuController.ToInviteScreen();
	}
	
	void GloryClick () {
		menuController.ToGlory();
	}
	
	void StartBtnClick () {
		menuController.ToMap(false);
	}
}
