/*
 * Settings panel: it moves through the languages array with wrapping arrows, links the sliders and
 * mute buttons to Settings and the AudioController, and offers restore, privacy and sign-out
 * actions. The language index is saved in Settings.language and applied through SetLanguage.
 * MenuController calls LoadLanguage at startup. Update shows the sign-out button only while
 * Facebook is logged in.
 */
using UnityEngine;
using AVSharedScripts;

public class SettingsScreen : MonoBehaviour 
{
	/// <summary>
	/// Each entry is passed to AVLanguageText.SetLanguage and also used as the name of the flag
	/// sprite.
	/// </summary>
	public	string[] languages = null;
	public	AVtk2dButton	langLeft = null;
	public	AVtk2dButton	langRight = null;
	public	tk2dTextMesh	langText = null;
	public tk2dSprite 	langFlag = null;
	
	private int currentLanguage;
	
	
	public MenuController menu = null;
	
	public AVtk2dButton backBtn = null;
	
	public SettingsSlider sfxVolume = null;
	public SettingsSlider musicVolume = null;
	
	public AudioController audioController = null;
	
	public AVtk2dButton sfxMute = null;
	public AVtk2dButton musicMute = null;
	
	public	AVtk2dButton	privacyBtn = null;
	public	AVtk2dButton	restoreBtn = null;
	public	AVtk2dButton	signOutBtn = null;
	
	void Start() 
	{
		backBtn.UIItem.OnClick+=BackClick;
		
		langRight.UIItem.OnClick+=LangRightClick;
		langLeft.UIItem.OnClick+=LangLeftClick;
		sfxVolume.OnValueChanged+=SfxChanged;
		musicVolume.OnValueChanged+=MusicChanged;
		
		// The sliders start at the saved volumes from Settings, which MenuController.Start has
		// already loaded.
		sfxVolume.SetValue(Settings.sfx,true);
		musicVolume.SetValue(Settings.musicVolume,true);
		
		musicMute.UIItem.OnClick+=MusicMuteClick;
		sfxMute.UIItem.OnClick+=SfxMuteClick;
		
		privacyBtn.UIItem.OnClick+=PrivacyClick;
		restoreBtn.UIItem.OnClick+=RestoreClick;
		signOutBtn.UIItem.OnClick+=SignOut;
		
	}
	
	void SignOut()
	{
		if(AVFacebook.Instance.IsLoggedIn())
		AVFacebook.Instance.LogOut();
	}
	
	void PrivacyClick()
	{
		Application.OpenURL("https://studio.example/privacy.php");
	}

	void RestoreClick()
	{
	AVInAppUnity.Instance.RestorePurchases();
	}
	
	/// <summary>
	/// Works as a toggle: a volume below 0.01 counts as muted and is set back to 0.5, and any other
	/// value is set to 0; the slider is then moved to match.
	/// </summary>
	void SfxMuteClick()
	{
		if(Settings.sfx <0.01f)
		Settings.sfx = 0.5f;
		else
		Settings.sfx=0;
		
		audioController.SetSfxVolume(Settings.sfx);	
		sfxVolume.SetValue(Settings.sfx,false);
	}
	
	void MusicMuteClick()
	{
		if(Settings.musicVolume <0.01f)
		Settings.musicVolume = 0.5f;
		else
		Settings.musicVolume=0;
		
		audioController.SetMusicVolume(Settings.musicVolume);
		musicVolume.SetValue(Settings.musicVolume,true);
	}
	
	public void SfxChanged()
	{
		Settings.sfx= sfxVolume.Value;
		audioController.SetSfxVolume(Settings.sfx);	
	}
	
	/// <summary>
	/// Takes the saved index and applies it, updating the label and the flag even though no arrow
	/// was pressed.
	/// </summary>
	public void LoadLanguage()
	{
		currentLanguage=Settings.language;
		SetLanguage();
	}
	
	public void MusicChanged()
	{
		Settings.musicVolume=musicVolume.Value;
		audioController.SetMusicVolume(Settings.musicVolume);
	}
	
	/// <summary>
	/// The analytics event carries the chosen language's name. Leaving goes through
	/// MenuController.ToTitle, which hides this screen.
	/// </summary>
	void BackClick()
	{
		GoogleAnalytics.Instance.LogEvent("Language chhhange",languages[currentLanguage],string.Empty,0);
		menu.ToTitle();
		Settings.Save();
	}
	
	// Change language to the right
	void LangRightClick()
	{
		// Wraps around: with 3 languages, index 2 goes to 0 here, and LangLeftClick moves 0 to 2.
		currentLanguage++;
		if(currentLanguage>=languages.Length)
			currentLanguage=0;
		
		SetLanguage();
	}
	
	// Change language to the left
	void LangLeftClick()
	{
		currentLanguage--;
		if(currentLanguage<0)
			currentLanguage=languages.Length-1;
		
		SetLanguage();
	}
	
	/// <summary>
	/// Each change is saved at once and then applied. The label text comes from the new language's
	/// LANGUAGE_NAME translation.
	/// </summary>
	void SetLanguage()
	{
		Settings.language=currentLanguage;
		Settings.Save();
		AVLanguageText.SetLanguage(languages[currentLanguage]);
		langText.text = AVLanguageText.GetTranslation(AVLanguageText.eText.LANGUAGE_NAME);
		langFlag.SetSprite(languages[currentLanguage]);

	}
	
	void Update()
	{
		if(!AVFacebook.Instance.IsLoggedIn())
		{
			signOutBtn.gameObject.SetActive(false);
		}
		else{
			signOutBtn.gameObject.SetActive(true);
		}
	}
}
