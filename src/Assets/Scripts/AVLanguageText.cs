/*
 * Shows a localized string on a tk2dTextMesh and serves static lookups to other code. The first
 * instance to run Start with no language set loads the "translations" text asset into two static
 * tables. Rows whose key appears in the GetStringsToKeys map go to per-language eText tables. All
 * other rows go to per-language tables keyed by the lowercased row key. Each instance subscribes
 * its Start to OnLanguageChanged, so SetLanguage re-runs Start on every live instance and rewrites
 * its text. The static GetTranslation overloads read these tables, so they need that load to have
 * run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(tk2dTextMesh))] [ExecuteInEditMode]
public class AVLanguageText : MonoBehaviour {
	
	public delegate void OnLanguageChangedHandler ();

	/// <summary>
	/// Raised by SetLanguage only after a successful switch; each instance adds its own Start to
	/// it, so raising it refreshes every displayed text.
	/// </summary>
	public static event OnLanguageChangedHandler OnLanguageChanged;
	
	public enum eText
	{
		MORE_GAMES, START_GAME, GLORY, BACK, CONTINUE, REPAIR, KILLS, ACCURACY, MONEY, XP, DON_IS_PROUD, INCREASE, TOTAL_HEALTH, LEVEL_FAILED, LEVEL_COMPLETE, GLORY_AND_STATISTICS,
		MAFIA_SHOP, BUY_COINS_AND_XP, GUN_UPGRADES, JEEP_UPGRADES, HENCHMEN, DROP_ITEMS, BUY, RELOAD_NOW, RELOADING, SHIELD, MACHINE_GUN, CANNON, FLAME_THROWER, BIG_MACHINE_GUN, LAZER,
		TESLA_COIL, ROCKET_LAUNCHER, MISSILES, DEFENDER1, DEFENDER2, AIR1, AIR2, AIR3, AIR4, AIR5, GRENADES, OIL, EXPLOSIVE_BARRELS, SPIKES, SMOKE, MOLOTOV, SETTINGS, LANGUAGE_NAME, RESUME,
		QUIT, UPGRADE, RESTORE_PURCHASES, PRIVACY_POLICY, SOUNDS, MUSIC, ITEM_LOCKED, LATER, BUY_NOW, COMPLETED, REWARD, STATISTICS, FACEBOOK_FRIENDS, FRIENDS_PLAYING, NONE, VIEW_INVITES,
		INVITE, FRIENDS_DESC, VIEW_FRIENDS, INVITE_ALL, INVITE_SELECTED, POKE, CLAIM, REPAIR_KIT, ROCKETS, USE, UNLOCK_NOW, DAILY_REWARD, TOUCH_TO_SHOOT, USE_MOUSE_TO_SHOOT, PRESS_TO_RELOAD,
		PRESS_TO_USE_A_GRENADE, BRAG_FOR, INVITE_FRIENDS, PRESS_FOR_AIR_SUPPORT, UPGRADE_TUTORIAL, BOX_TUTORIAL, UPGRADE_TUTORIAL2, RATE_1_TITLE, ARE_YOU_ENJOYING, RATINGS_HELP, HOW_RATE, FEEDBACK,
		FEED_CONTENT, EMAIL_US, NOT_NOW, STARS_14, STARS5, CIVILIAN_TUTORIAL, BARREL_TUTORIAL, MG42_BUY, ITEM_UNLOCKED, BUNDLE, BUNDLE_TEXT, VIDEO_TEXT, BUY_REPAIR, YES, NO, VIDEO_LOADING, OK, NO_VIDEO, 
		PURCHASES_RESTORED, PURCHASE_FAILED, SIGN_OUT, ALREADY_PURCHASED, NO_MONEY, LEVEL_LOCKED, PLAY_FULL, ACCESS_ALL, DOWNLOAD_FREE
	}
	
	private tk2dTextMesh m_TextMesh;
	/// <summary>
	/// Looks up the tk2dTextMesh once and caches it; RequireComponent keeps one on the object.
	/// </summary>
	public tk2dTextMesh textMesh {
		get {
			if (m_TextMesh == null) 
			{
				m_TextMesh = GetComponent<tk2dTextMesh>();
			}
			return m_TextMesh;
		}
	}
	
	/// <summary>
	/// Language name used as the outer key of both tables; it stays null until the first Start, and
	/// that same Start triggers the load.
	/// </summary>
	private static string currentLanguage;
	/// <summary>
	/// Language header cell, then eText, to translated text; filled from rows whose first cell is a
	/// key in GetStringsToKeys.
	/// </summary>
	private static Dictionary<string, Dictionary<eText, string>> textsByLanguage;
	/// <summary>
	/// Language header cell, then lowercased row key, to text; holds rows whose first cell is not a
	/// mapped key.
	/// </summary>
	private static Dictionary<string, Dictionary<string, string>> wordsByLanguage;
	
	public static string GetTranslation( string word ){
		return GetTranslation(currentLanguage, word);
	}
	
	public static string GetTranslation( string language, string word ){
		// The word is lowercased to match how LoadLanguages stored it, so "Hello" and "HELLO" find
		// the same entry; an unknown language or word throws KeyNotFoundException.
		return wordsByLanguage[language][word.ToLower()];
	}
	
	public static string GetTranslationWithFormat( string word, params object[] values ){
		return GetTranslationWithFormat(currentLanguage, word,values);
	}
	
	public static string GetTranslationWithFormat( string language, string word, params object[] values ){
		Debug.Log(word);
		// The stored translation is the format string, so its placeholders are filled from values
		// in order.
		return string.Format(wordsByLanguage[language][word.ToLower()],values);
	}
	
	public static bool SetLanguage( string language )
	{
		// Only languages that had a header column are accepted; on false the current language is
		// kept and no event fires.
		if(textsByLanguage.ContainsKey(language))
		{
			currentLanguage = language;
			
			if(OnLanguageChanged != null)
				OnLanguageChanged();
			
			return true;
		}
		
		return false;
	}
	
	public static string[] getLanguages()
	{
		// Copies the language names in the dictionary's enumeration order.
		int length = textsByLanguage.Keys.Count;
			
		string[] dictlanguages = new string[length];
		int count = 0;
		foreach(string type in textsByLanguage.Keys)
		{
			dictlanguages[count] = type;
			count++;
		}	
		
		return dictlanguages;
	}
	
	public static string GetTranslation( eText word ){
		return GetTranslation(currentLanguage, word);
	}
	
	public static string GetTranslation( string language, eText word ){
		// Throws KeyNotFoundException if the language or the text has no entry.
		return textsByLanguage[language][word];
	}
	
	
	
	/// <summary>
	/// Set on the first Start so the handler is added only once, even though OnEnable and the event
	/// both call Start again.
	/// </summary>
	private bool addedListener = false;
	public eText currentText;
	
	void Start()
	{
		// Loading happens only while no language is set, so the tables are built once and later
		// instances reuse them.
		if(currentLanguage == null || currentLanguage.Equals(string.Empty))
		{
			// Uses the enum name of the system language, such as "English" or "German", as the
			// column name to look for.
			currentLanguage = Application.systemLanguage.ToString();
			LoadLanguages();
			
			// The system name "Portuguese" is rewritten to "Portugese", the spelling that is then
			// looked up in the tables.
			if(currentLanguage.Equals("Portuguese"))
				currentLanguage = "Portugese";
			
			// Falls back to the "English" column; if the file has none, the lookup below throws.
			if(!textsByLanguage.ContainsKey(currentLanguage))
			{
				currentLanguage = "English";
			}
		}
		
		try
		{
			textMesh.text = textsByLanguage[currentLanguage][currentText];
		}
		catch(Exception e)
		{
			// Logs which eText failed to resolve before the exception is rethrown.
			Debug.Log(currentText);
			throw e;
		}
		
		
		if(!addedListener)
		{
			addedListener = true;
			// Start doubles as the handler, so a language switch re-reads currentText in the new
			// language.
			OnLanguageChanged += Start;
		}
	}
	
	void OnEnable()
	{
		// Re-running Start on enable lets an object that was disabled during a language switch
		// pick up the new text.
		Start();
	}
	
	void OnDestroy()
	{
		// Unsubscribing stops the static event from calling Start on a destroyed instance.
		addedListener = false;
		OnLanguageChanged -= Start;
	}
	
	
	/// <summary>
    /// LOAD LANGUAGES
	/// 
	/// Loads the translations from the comma-separated text asset "translations" in Resources
	/// 
    /// </summary>
    private void LoadLanguages(){
		
		Dictionary<string, eText> stringsToKeys = GetStringsToKeys();
		
		textsByLanguage = new Dictionary<string, Dictionary<eText, string>>();
		wordsByLanguage = new Dictionary<string, Dictionary<string, string>>();
		
		// Resources.Load returns null when the asset is missing, and the next line then throws.
		TextAsset bindata= Resources.Load("translations", typeof(TextAsset)) as TextAsset;
		string data = bindata.text;
		
		// "\r\n" is listed first so it is taken as one break; any empty lines left over have a
		// single cell and are skipped below.
		string[] lines = data.Split(new string[] { "\r\n", "\n" , "\r"}, StringSplitOptions.None);
		
		Dictionary<eText, string>[] textsByColumn = null;
		Dictionary<string, string>[] wordsByColumn = null;
		
		for(int i=0 ; i<lines.Length ; i++)
		{
			// Cells are split on every comma with no quote handling, so a comma inside a
			// translation shifts every later column.
			string[] cols = lines[i].Split(',');
			
			// Lines with fewer than two cells, such as blank lines, are skipped.
			if(cols.Length>1)
			{
				// The header row has "Key" in its first cell and language names in the rest. It
				// must come before any data row, since data rows index textsByColumn, which is
				// null until then.
				if(cols[0].Equals("Key"))
				{
					// Index 0 stays unused because column 0 holds the keys. The arrays are sized
					// by the header, so a data row with more cells than the header throws
					// IndexOutOfRangeException.
					textsByColumn = new Dictionary<eText, string>[cols.Length];
					wordsByColumn = new Dictionary<string, string>[cols.Length];
					
					for(int j=1 ; j<cols.Length ; j++)
					{
						Dictionary<eText, string> texts = new Dictionary<eText, string>();
						Dictionary<string, string> words = new Dictionary<string, string>();
						
						
						if(!textsByLanguage.ContainsKey(cols[j]))
							textsByLanguage.Add(cols[j] , texts);
						
						if(!wordsByLanguage.ContainsKey(cols[j]))
							wordsByLanguage.Add(cols[j] , words);
						
						textsByColumn[j] = texts;
						wordsByColumn[j] = words;
					}
				}
				else
				{
					string key = cols[0];
					
					// Keys match case-sensitively: "Back" goes to the eText table as BACK, while
					// "back" would go to the word table.
					if(stringsToKeys.ContainsKey(key))
					{
						for(int j=1 ; j<cols.Length ; j++)
						{
							// When a key repeats, its first row is kept and later rows are
							// ignored.
							if(!textsByColumn[j].ContainsKey(stringsToKeys[key]))
								textsByColumn[j].Add(stringsToKeys[key], cols[j]);
						}	
					}
					else
					{
						for(int j=1 ; j<cols.Length ; j++)
						{
							// Word keys are stored lowercased, so GetTranslation finds them
							// whatever the caller's case; here too the first duplicate wins.
							if(!wordsByColumn[j].ContainsKey(key.ToLower()))
								wordsByColumn[j].Add(key.ToLower(), cols[j]);
						}
					}
				}
			}
		}
		
    }
	
	
	/// <summary>
    /// GET STRINGS TO KEYS
	/// 
	/// Maps each text key of the translation file to its eText value so the rows can be parsed
	/// 
    /// </summary>
    private Dictionary<string, eText> GetStringsToKeys(){
		
		// Each string must match the first cell of a file row exactly, case included.
		// Dictionary.Add throws if the same string is added twice here.
		Dictionary<string,eText> stringsToKeys = new Dictionary<string, eText>();
		
		stringsToKeys.Add("Localised", eText.LANGUAGE_NAME);
		stringsToKeys.Add("Back", eText.BACK);
		stringsToKeys.Add("Continue", eText.CONTINUE);
		stringsToKeys.Add("Glory", eText.GLORY);
		stringsToKeys.Add("More Games", eText.MORE_GAMES);
		stringsToKeys.Add("Start Game", eText.START_GAME);
		
		stringsToKeys.Add("Repair", eText.REPAIR);
		stringsToKeys.Add("Increase", eText.INCREASE);
		stringsToKeys.Add("total health", eText.TOTAL_HEALTH);
		
		stringsToKeys.Add("Kills:", eText.KILLS);
        stringsToKeys.Add("Accuracy:", eText.ACCURACY);
		stringsToKeys.Add("Money:", eText.MONEY);
		stringsToKeys.Add("XP:", eText.XP);
		stringsToKeys.Add("Don is proud", eText.DON_IS_PROUD);
		
		stringsToKeys.Add("Level Failed", eText.LEVEL_FAILED);
		stringsToKeys.Add("Level Complete", eText.LEVEL_COMPLETE);
		stringsToKeys.Add("Glory & Statistics", eText.GLORY_AND_STATISTICS);
		
		stringsToKeys.Add("Mafia Shop", eText.MAFIA_SHOP);
		stringsToKeys.Add("Buy Coins & XP", eText.BUY_COINS_AND_XP);
		stringsToKeys.Add("Gun Upgrades", eText.GUN_UPGRADES);
		stringsToKeys.Add("Jeep Upgrades", eText.JEEP_UPGRADES);
		stringsToKeys.Add("Henchmen", eText.HENCHMEN);
		stringsToKeys.Add("Drop Items", eText.DROP_ITEMS);
		stringsToKeys.Add("BUY", eText.BUY);
		stringsToKeys.Add("RELOADING", eText.RELOADING);
		stringsToKeys.Add("RELOAD NOW", eText.RELOAD_NOW);
		
		stringsToKeys.Add("Shield", eText.SHIELD);
		stringsToKeys.Add("Machine Gun", eText.MACHINE_GUN);
		stringsToKeys.Add("Cannon", eText.CANNON);
		stringsToKeys.Add("Flame Thrower", eText.FLAME_THROWER);
		stringsToKeys.Add("Big Machine Gun", eText.BIG_MACHINE_GUN);
		stringsToKeys.Add("Lazer", eText.LAZER);
		stringsToKeys.Add("Tesla Coil", eText.TESLA_COIL);
		stringsToKeys.Add("Rocket Launcher", eText.ROCKET_LAUNCHER);
		stringsToKeys.Add("Missiles", eText.MISSILES);
		stringsToKeys.Add("Defender 1", eText.DEFENDER1);
		stringsToKeys.Add("Defender 2", eText.DEFENDER2);
		stringsToKeys.Add("Air 1", eText.AIR1);
		stringsToKeys.Add("Air 2", eText.AIR2);
		stringsToKeys.Add("Air 3", eText.AIR3);
		stringsToKeys.Add("Air 4", eText.AIR4);
		stringsToKeys.Add("Air 5", eText.AIR5);
		stringsToKeys.Add("Grenades", eText.GRENADES);
		stringsToKeys.Add("Oil", eText.OIL);
		stringsToKeys.Add("Explosive Barrels", eText.EXPLOSIVE_BARRELS);
		stringsToKeys.Add("Spikes", eText.SPIKES);
		stringsToKeys.Add("Smoke", eText.SMOKE);
		stringsToKeys.Add("Molotov", eText.MOLOTOV);
		
		stringsToKeys.Add("Settings", eText.SETTINGS);
		stringsToKeys.Add("RESUME", eText.RESUME);
		stringsToKeys.Add("QUIT", eText.QUIT);
		stringsToKeys.Add("UPGRADE", eText.UPGRADE);
		stringsToKeys.Add("Restore Purchases", eText.RESTORE_PURCHASES);
		stringsToKeys.Add("Privacy Policy", eText.PRIVACY_POLICY);
		stringsToKeys.Add("Sounds", eText.SOUNDS);
		stringsToKeys.Add("Music", eText.MUSIC);
		
		stringsToKeys.Add("item locked", eText.ITEM_LOCKED);
		stringsToKeys.Add("Later", eText.LATER);
		stringsToKeys.Add("Buy Now", eText.BUY_NOW);
		stringsToKeys.Add("Completed", eText.COMPLETED);
		stringsToKeys.Add("Reward", eText.REWARD);
		stringsToKeys.Add("Statistics", eText.STATISTICS);
		
		stringsToKeys.Add("Facebook Friends", eText.FACEBOOK_FRIENDS);
		stringsToKeys.Add("Friends Playing", eText.FRIENDS_PLAYING);
		stringsToKeys.Add("NONE", eText.NONE);
		stringsToKeys.Add("View Invites", eText.VIEW_INVITES);
		stringsToKeys.Add("INVITE", eText.INVITE);
		stringsToKeys.Add("friends desc", eText.FRIENDS_DESC);
		
		stringsToKeys.Add("View Friends", eText.VIEW_FRIENDS);
		stringsToKeys.Add("Invite All", eText.INVITE_ALL);
		stringsToKeys.Add("Invite Selected", eText.INVITE_SELECTED);
		stringsToKeys.Add("Poke", eText.POKE);
		stringsToKeys.Add("Claim", eText.CLAIM);
		
		stringsToKeys.Add("Repair Kit", eText.REPAIR_KIT);
		stringsToKeys.Add("Rockets", eText.ROCKETS);
		stringsToKeys.Add("Use", eText.USE);
		stringsToKeys.Add("Unlock Now", eText.UNLOCK_NOW);
		stringsToKeys.Add("Daily Reward", eText.DAILY_REWARD);
		
		stringsToKeys.Add("touch to shoot", eText.TOUCH_TO_SHOOT);
		stringsToKeys.Add("use mouse to shoot", eText.USE_MOUSE_TO_SHOOT);
		stringsToKeys.Add("press to reload", eText.PRESS_TO_RELOAD);
		stringsToKeys.Add("press to use a grenade", eText.PRESS_TO_USE_A_GRENADE);
		stringsToKeys.Add("brag for", eText.BRAG_FOR);
		stringsToKeys.Add("invite friends", eText.INVITE_FRIENDS);
		stringsToKeys.Add("press for air", eText.PRESS_FOR_AIR_SUPPORT);
		stringsToKeys.Add("upgrade tutorial", eText.UPGRADE_TUTORIAL);
		// Row names and enum names need not match; for example, the "shield tutorial" row supplies
		// UPGRADE_TUTORIAL2.
		stringsToKeys.Add("shield tutorial", eText.UPGRADE_TUTORIAL2);
		stringsToKeys.Add("box tutorial", eText.BOX_TUTORIAL);
		
		stringsToKeys.Add("rate exp", eText.RATE_1_TITLE);
		stringsToKeys.Add("are you enjoying", eText.ARE_YOU_ENJOYING);
		stringsToKeys.Add("ratings help", eText.RATINGS_HELP);
		stringsToKeys.Add("how do you rate", eText.HOW_RATE);
		stringsToKeys.Add("feedback", eText.FEEDBACK);
		stringsToKeys.Add("feed content", eText.FEED_CONTENT);
		stringsToKeys.Add("Email us", eText.EMAIL_US);
		stringsToKeys.Add("Not Now", eText.NOT_NOW);
		stringsToKeys.Add("stars 14", eText.STARS_14);
		stringsToKeys.Add("stars 5", eText.STARS5);
		
		stringsToKeys.Add("civ tutorial", eText.CIVILIAN_TUTORIAL);
		stringsToKeys.Add("barrel tutorial", eText.BARREL_TUTORIAL);
		stringsToKeys.Add("buy mg42", eText.MG42_BUY);
		stringsToKeys.Add("You have unlocked", eText.ITEM_UNLOCKED);
		stringsToKeys.Add("Bundle", eText.BUNDLE);
		stringsToKeys.Add("Bundle Text", eText.BUNDLE_TEXT);
		stringsToKeys.Add("Video Ad Text", eText.VIDEO_TEXT);
		stringsToKeys.Add("yes", eText.YES);
		stringsToKeys.Add("no", eText.NO);
		stringsToKeys.Add("Video ad loading", eText.VIDEO_LOADING);
		
		stringsToKeys.Add("ok", eText.OK);
		stringsToKeys.Add("No ads available", eText.NO_VIDEO);
		stringsToKeys.Add("restore complete", eText.PURCHASES_RESTORED);
		stringsToKeys.Add("purchased failed",  eText.PURCHASE_FAILED);
		stringsToKeys.Add("sign out",  eText.SIGN_OUT);
		stringsToKeys.Add("already purchased",  eText.ALREADY_PURCHASED);
		stringsToKeys.Add("no money",  eText.NO_MONEY);
		
		stringsToKeys.Add("level locked",  eText.LEVEL_LOCKED);
		stringsToKeys.Add("play full",  eText.PLAY_FULL);
		stringsToKeys.Add("access all levels",  eText.ACCESS_ALL);
		stringsToKeys.Add("download free",  eText.DOWNLOAD_FREE);
		
		return stringsToKeys;
    }
}
