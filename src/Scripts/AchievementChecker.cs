/*
 * Awards achievements from persistent Settings counters and shows each newly won one on a panel.
 * CheckAchievements walks the static achievements table and reports incremental progress to the
 * platform service. For each achievement whose predicate has just become true, it marks
 * Settings.achievementCompleted at that array index, adds the Reward to exp and totalExp, unlocks
 * it with the store-specific ID and pushes it onto a display stack. Start must run first: it seeds
 * each incremental entry's preValue and wires the dismiss and share buttons, and a successful
 * Facebook post later pays the stored share reward through OnPost.
 */
using UnityEngine;
using System.Collections.Generic;
using AVSharedScripts;

/// <summary>
/// Signature of an achievement's completion predicate; each table entry builds its IsComplete from
/// an anonymous delegate that reads Settings.
/// </summary>
public delegate bool	AchievementCompleteFunction();	// This is the delegate declaration.
/// <summary>
/// Returns the raw count an incremental achievement tracks, such as total enemy kills.
/// </summary>
public delegate int 	GetTrackingValueFunction();
/// <summary>
/// Returns the count at which an incremental achievement is full; being a float, an int value
/// divided by it gives a fraction instead of a truncated integer.
/// </summary>
public delegate float 	GetTrackingMaxFunction();

public class AchievementChecker : MonoBehaviour 
{
	// Globals.
	public AchievementPanel 	achievementUnlockImage;
	/// <summary>
	/// Shares the achievement on screen through FBClick.
	/// </summary>
	public AVtk2dButton			fbBtn;
	/// <summary>
	/// Advances to the next stacked achievement, or hides the panel when none is left.
	/// </summary>
	public AVtk2dButton			dismissBtn;
	
	// Fields.
	private Achievement			currentAchievement;
    /// <summary>
    /// Share reward held from the moment the post dialog opens until OnPost grants it.
    /// </summary>
    private int                 lastShare;
    
	// Methods.
	public void CheckAchievements()
	{
		// Array position i, not the entry's ID, indexes Settings.achievementCompleted, so the
		// table order has to line up with the saved flags.
		for (int i = 0; i < achievements.Length; i ++)
		{
            // Increment the google ach.
			if (achievements[i].incremental)
			{
				// Progress is pushed on every call, before and apart from the completion check, so
				// it also runs for achievements already completed.
				int currentValue = achievements[i].GetTrackingValue();
				// Sends the change since the last report plus a fraction complete: with 250 kills
				// against Hit Man's max of 500 the fraction is 250/500 = 0.5. A call with no new
				// kills sends a delta of 0.
				AVGooglePlayInterface.IncrementAchievement(achievements[i].androidID, currentValue - achievements[i].preValue, achievements[i].GetTrackingValue()/achievements[i].GetTrackingMax());

				// Moving the baseline forward keeps the next call from sending the same increment
				// again.
				achievements[i].preValue = achievements[i].GetTrackingValue();
			}
			
			// Get cash for complete is done.
			if (!Settings.achievementCompleted[i] && achievements[i].IsComplete())
			{
				// Queued before the flag is set; the flag then keeps this entry from being queued
				// or rewarded again on later calls.
				AddToAchievementStack(achievements[i]);
				
				Settings.achievementCompleted[i] = true;
				
				// Both the spendable exp and the lifetime totalExp grow by the reward; nothing in
				// this method saves Settings.
				Settings.exp += achievements[i].Reward;
				Settings.totalExp += achievements[i].Reward;

                // Amazon builds unlock by amazonID and all others by androidID, through the same
                // interface call.
                if (AVAppConstants.CompileForAmazonAppStore)
                {
					AVGooglePlayInterface.UnlockAchievement(achievements[i].amazonID);
                }
                else
                {
					AVGooglePlayInterface.UnlockAchievement(achievements[i].androidID);
                }
			}
		}

        // Runs once after the loop so new achievements appear without a button press; with several
        // completed in one pass, the highest-indexed one shows first.
        ShowNextAchievement();
    }
	
    void Start()
    {
		// Share rewards are paid only from this success callback, not when the dialog opens.
		AVFacebook.Instance.OnPostSuccess += OnPost;
		
		gameObject.transform.localPosition = new Vector3(0 , 0 , 4);
        achievementUnlockImage.gameObject.SetActive(false);
        
        // Seeds each incremental baseline with the current count, so the first CheckAchievements
        // reports only progress made after Start: 120 kills at Start and 130 at the check make
        // Killer send an increment of 10.
        for (int i = 0; i < achievements.Length; i++)
        {
        	if (achievements[i].incremental)
			{
				achievements[i].preValue = achievements[i].GetTrackingValue();
			}
        }

        // Dismissing reuses ShowNextAchievement, which also closes the panel when the stack is
        // empty.
        dismissBtn.UIItem.OnClick += ShowNextAchievement;
        fbBtn.UIItem.OnClick += FBClick;
    }

    /// <summary>
    /// Reads currentAchievement, so it relies on ShowAchievement having set it.
    /// </summary>
    private void FBClick()
    {
        // When not logged in, only Login starts and the panel stays up, so the player has to press
        // the button again to share.
        if (AVFacebook.Instance.IsLoggedIn())
        {
            // Captured before the dialog opens because OnPost arrives later, after
            // currentAchievement may already point at the next panel.
            lastShare = currentAchievement.ShareReward;
            // The post text is a translated format string filled with the achievement's Name.
            AVFacebook.Instance.OpenPostDialog("Mafia Shootout 2", AVLanguageText.GetTranslationWithFormat("post text", (object) currentAchievement.Name));
            // Moves on at once; the payout does not depend on this panel still showing.
            ShowNextAchievement();
        }
        else
        {
            AVFacebook.Instance.Login();
        }
    }

    /// <summary>
    /// Handles each post-success event by paying lastShare into both exp totals.
    /// </summary>
    private void OnPost()
    {
        Settings.exp += lastShare;
        Settings.totalExp += lastShare;
        // Clearing it means a repeated success event without a new share pays nothing more.
        lastShare = 0;

        // Saves immediately, unlike the rewards added in CheckAchievements.
        Settings.Save();
    }

    #region Trophies.
    /// <summary>
    /// Pending panels used as a stack: entries go on the end and come off the end, so the newest
    /// shows first.
    /// </summary>
    private List<Achievement> achievementsToShow = new List<Achievement> ();

    /// <summary>
    /// Static, so the table and each entry's preValue are shared by every checker instance. Only
    /// entries with incremental set supply GetTrackingValue and GetTrackingMax, and
    /// CheckAchievements calls them only for those. Predicates read -1 in Settings.record,
    /// henchLevel and gunLevel as not reached; Gun Nut and Talented scan whole arrays, so an empty
    /// gunLevel makes Gun Nut true and Fixer false.
    /// </summary>
    public static Achievement[] achievements = new Achievement[]
    {
		new Achievement()
		{
			// This first entry sets no ID, so it keeps Achievement's default; the panel keys text,
			// sprite and completed flag by ID.
			Name            = "Killer",
			Reward          = 10,
            ShareReward     = 200,
			IsComplete      = delegate () { return (Settings.totalEnemyKills >= 100); },
            incremental     = true,
            GetTrackingValue= delegate() { return Settings.totalEnemyKills; },
            GetTrackingMax  = delegate() { return 100; },
            iOSID			= "ACHIEVEMENT_ID_00",
            androidID		= "ACHIEVEMENT_ID_00",
            amazonID        = "ACHIEVEMENT_ID_00",
		},
		new Achievement()
		{
			Name            = "Hit Man",
            ID              = 1,
			Reward          = 50,
            ShareReward     = 200,
			IsComplete      = delegate () { return (Settings.totalEnemyKills >= 500); },
			incremental     = true,
            GetTrackingValue= delegate() { return Settings.totalEnemyKills; },
            GetTrackingMax  = delegate() { return 500; },
			iOSID			= "ACHIEVEMENT_ID_01",
			androidID		= "ACHIEVEMENT_ID_01",
            amazonID        = "ACHIEVEMENT_ID_01",
		},
		new Achievement()
		{
			Name            = "Assassin",
            ID              = 2,
			Reward          = 100,
            ShareReward     = 200,
			IsComplete      = delegate () { return (Settings.totalEnemyKills >= 1000); },
			incremental     = true,
            GetTrackingValue= delegate() { return Settings.totalEnemyKills; },
            GetTrackingMax  = delegate() { return 1000; },
			iOSID			= "ACHIEVEMENT_ID_02",
			androidID		= "ACHIEVEMENT_ID_02",
            amazonID        = "ACHIEVEMENT_ID_02",
		},
		new Achievement()
		{
			Name            = "Face of Death",
            ID              = 3,
			Reward          = 500,
            ShareReward     = 200,
			IsComplete      = delegate () { return (Settings.totalEnemyKills >= 2000); },
			incremental     = true,
            GetTrackingValue= delegate() { return Settings.totalEnemyKills; },
            GetTrackingMax  = delegate() { return 2000; },
			iOSID			= "ACHIEVEMENT_ID_03",
			androidID		= "ACHIEVEMENT_ID_03",
            amazonID        = "ACHIEVEMENT_ID_03",
		},
		new Achievement()
		{
			Name            = "Thug",
            ID              = 4,
			Reward          = 25,
            ShareReward     = 200,
			IsComplete      = delegate () { return (Settings.totalCivilianKills >= 10); },
			incremental     = true,
            GetTrackingValue= delegate() { return Settings.totalCivilianKills; },
            GetTrackingMax  = delegate() { return 10; },
			iOSID			= "ACHIEVEMENT_ID_04",
			androidID		= "ACHIEVEMENT_ID_04",
            amazonID        = "ACHIEVEMENT_ID_04",
		},
		new Achievement()
		{
			Name            = "Firestarter",
            ID              = 5,
			Reward          = 50,
            ShareReward     = 200,
			IsComplete      = delegate () { return (Settings.fireTruckKills >= 5); },
			incremental     = true,
            GetTrackingValue= delegate() { return Settings.fireTruckKills; },
            GetTrackingMax  = delegate() { return 5; },
			iOSID			= "ACHIEVEMENT_ID_05",
			androidID		= "ACHIEVEMENT_ID_05",
            amazonID        = "ACHIEVEMENT_ID_05",
		},
		new Achievement()
		{
			Name            = "Pyromaniac",
            ID              = 6,
			Reward          = 50,
            ShareReward     = 200,
			IsComplete      = delegate () { return (Settings.oilTankerKills >= 5); },
			incremental     = true,
            GetTrackingValue= delegate() { return Settings.oilTankerKills; },
            GetTrackingMax  = delegate() { return 5; },
			iOSID			= "ACHIEVEMENT_ID_06",
			androidID		= "ACHIEVEMENT_ID_06",
            amazonID        = "ACHIEVEMENT_ID_06",
		},
		new Achievement()
		{
			Name            = "Mobster",
            ID              = 7,
			Reward          = 10,
            ShareReward     = 200,
			IsComplete      = delegate () { return (Settings.boxesDestroyed >= 10); },
			incremental     = true,
            GetTrackingValue= delegate() { return Settings.boxesDestroyed; },
            GetTrackingMax  = delegate() { return 10; },
			iOSID			= "ACHIEVEMENT_ID_07",
			androidID		= "ACHIEVEMENT_ID_07",
            amazonID        = "ACHIEVEMENT_ID_07",
		},
		new Achievement()
		{
			Name            = "Outlaw",
            ID              = 8,
			Reward          = 10,
            ShareReward     = 200,
			IsComplete      = delegate () { return (Settings.record[9] != -1); },
			iOSID			= "ACHIEVEMENT_ID_08",
			androidID		= "ACHIEVEMENT_ID_08",
            amazonID        = "ACHIEVEMENT_ID_08",
		},
		new Achievement()
		{
			Name            = "Survivor",
            ID              = 9,
			Reward          = 100,
            ShareReward     = 200,
			IsComplete      = delegate () { return (Settings.record[49] != -1); },
			iOSID			= "ACHIEVEMENT_ID_09",
			androidID		= "ACHIEVEMENT_ID_09",
            amazonID        = "ACHIEVEMENT_ID_09",
		},
		new Achievement()
		{
			Name            = "Dog of War",
            ID              = 10,
			Reward          = 500,
            ShareReward     = 200,
			IsComplete      = delegate () { return (Settings.record[98] != -1); },
			iOSID			= "ACHIEVEMENT_ID_10",
			androidID		= "ACHIEVEMENT_ID_10",
            amazonID        = "ACHIEVEMENT_ID_10",
		},
		new Achievement()
		{
			Name            = "Crime Boss",
            ID              = 11,
			Reward          = 10,
            ShareReward     = 200,
			IsComplete      = delegate () { return (Settings.record[19] != -1); },
			iOSID			= "ACHIEVEMENT_ID_11",
			androidID		= "ACHIEVEMENT_ID_11",
            amazonID        = "ACHIEVEMENT_ID_11",
		},
		new Achievement()
		{
			Name            = "Smuggler",
            ID              = 12,
			Reward          = 25,
            ShareReward     = 200,
			IsComplete      = delegate () { return (Settings.record[39] != -1); },
			iOSID			= "ACHIEVEMENT_ID_12",
			androidID		= "ACHIEVEMENT_ID_12",
            amazonID        = "ACHIEVEMENT_ID_12",
		},
		new Achievement()
		{
			Name            = "Syndicate Boss",
            ID              = 13,
			Reward          = 50,
            ShareReward     = 200,
			IsComplete      = delegate () { return (Settings.record[59] != -1); },
			iOSID			= "ACHIEVEMENT_ID_13",
			androidID		= "ACHIEVEMENT_ID_13",
            amazonID        = "ACHIEVEMENT_ID_13",
		},
		new Achievement()
		{
			Name            = "Godfather",
            ID              = 14,
			Reward          = 100,
            ShareReward     = 200,
			IsComplete      = delegate () { return (Settings.record[79] != -1); },
			iOSID			= "ACHIEVEMENT_ID_14",
			androidID		= "ACHIEVEMENT_ID_14",
            amazonID        = "ACHIEVEMENT_ID_14",
		},
		new Achievement()
		{
			Name            = "The Don",
            ID              = 15,
			Reward          = 500,
            ShareReward     = 200,
			IsComplete      = delegate () { return (Settings.record[99] != -1); },
			iOSID			= "ACHIEVEMENT_ID_15",
			androidID		= "ACHIEVEMENT_ID_15",
            amazonID        = "ACHIEVEMENT_ID_15",
		},
		new Achievement()
		{
			Name            = "Brothers in Arms",
            ID              = 16,
			Reward          = 25,
            ShareReward     = 200,
			IsComplete      = delegate () { return (Settings.henchLevel[0] >= 0 && Settings.henchLevel[1] >= 0); },
			iOSID			= "ACHIEVEMENT_ID_16",
			androidID		= "ACHIEVEMENT_ID_16",
            amazonID        = "ACHIEVEMENT_ID_16",
		},
		new Achievement()
		{
			Name            = "Famous Faces",
            ID              = 17,
			Reward          = 200,
            ShareReward     = 200,
			IsComplete      = delegate () { return (Settings.henchLevel[2] != -1 && Settings.henchLevel[3] != -1 && Settings.henchLevel[4] != -1 && Settings.henchLevel[5] != -1 && Settings.henchLevel[6] != -1); },
			iOSID			= "ACHIEVEMENT_ID_17",
			androidID		= "ACHIEVEMENT_ID_17",
            amazonID        = "ACHIEVEMENT_ID_17",
		},
		new Achievement()
		{
			Name            = "Fixer",
            ID              = 18,
			Reward          = 10,
            ShareReward     = 200,
			IsComplete      = delegate () { for (int i = 0; i < Settings.gunLevel.Length; i ++) { if (Settings.gunLevel[i] >= 1) { return (true); } } return (false); },
			iOSID			= "ACHIEVEMENT_ID_18",
			androidID		= "ACHIEVEMENT_ID_18",
            amazonID        = "ACHIEVEMENT_ID_18",
		},
		new Achievement()
		{
			Name            = "Mechanic",
            ID              = 19,
			Reward          = 100,
            ShareReward     = 200,
			IsComplete      = delegate () { for (int i = 0; i < Settings.gunLevel.Length; i ++) { if (Settings.gunLevel[i] >= 5) { return (true); } } return (false); },
			iOSID			= "ACHIEVEMENT_ID_19",
			androidID		= "ACHIEVEMENT_ID_19",
            amazonID        = "ACHIEVEMENT_ID_19",
		},
		new Achievement()
		{
			Name            = "Gun Nut",
            ID              = 20,
			Reward          = 500,
            ShareReward     = 200,
			IsComplete      = delegate () { for (int i = 0; i < Settings.gunLevel.Length; i ++) { if (Settings.gunLevel[i] == -1) { return (false); } } return (true); },
			iOSID			= "ACHIEVEMENT_ID_20",
			androidID		= "ACHIEVEMENT_ID_20",
            amazonID        = "ACHIEVEMENT_ID_20",
		},
		new Achievement()
		{
			Name            = "Talented",
            ID              = 21,
			Reward          = 100,
            ShareReward     = 200,
			IsComplete      = delegate () { for (int i = 0; i < Settings.dropsUsed.Length; i ++) { if (Settings.dropsUsed[i] == 0) { return (false); } } return (true); },
			iOSID			= "ACHIEVEMENT_ID_21",
			androidID		= "ACHIEVEMENT_ID_21",
            amazonID        = "ACHIEVEMENT_ID_21",
		},
		new Achievement()
		{
			Name            = "Untouchable",
            ID              = 22,
			Reward          = 10,
            ShareReward     = 200,
			IsComplete      = delegate () { return (Settings.levelsNoDamage > 0); },
			iOSID			= "ACHIEVEMENT_ID_22",
			androidID		= "ACHIEVEMENT_ID_22",
            amazonID        = "ACHIEVEMENT_ID_22",
		},
		new Achievement()
		{
			Name            = "Bomber",
            ID              = 23,
			Reward          = 10,
            ShareReward     = 200,
			IsComplete      = delegate () { return (Settings.grenadeOnlyLevels > 0); },
			iOSID			= "ACHIEVEMENT_ID_23",
			androidID		= "ACHIEVEMENT_ID_23",
            amazonID        = "ACHIEVEMENT_ID_23",
		},
		new Achievement()
		{
			Name            = "Boss Man",
            ID              = 24,
			Reward          = 50,
            ShareReward     = 200,
			IsComplete      = delegate () { return (Settings.levelsWithoutShooting > 0); },
			iOSID			= "ACHIEVEMENT_ID_24",
			androidID		= "ACHIEVEMENT_ID_24",
            amazonID        = "ACHIEVEMENT_ID_24",
		},
		new Achievement()
		{
			Name            = "Sniper",
            ID              = 25,
			Reward          = 100,
            ShareReward     = 200,
			IsComplete      = delegate () { return (Settings.levelsWith100Acc >= 5); },
			incremental     = true,
            GetTrackingValue= delegate() { return Settings.levelsWith100Acc; },
            GetTrackingMax  = delegate() { return 5; },
			iOSID			= "ACHIEVEMENT_ID_25",
			androidID		= "ACHIEVEMENT_ID_25",
            amazonID        = "ACHIEVEMENT_ID_25",
		},
	};

	/// <summary>
	/// Only queues the entry; it appears when ShowNextAchievement next runs.
	/// </summary>
	void AddToAchievementStack(Achievement ach)
	{
		achievementsToShow.Add (ach);
	}

	void ShowNextAchievement()
	{
        // Hiding first is what lets a call with an empty stack close the panel.
        achievementUnlockImage.gameObject.SetActive(false);

		if (achievementsToShow.Count > 0)
		{
            ShowAchievement (achievementsToShow[achievementsToShow.Count - 1]);
			// List.Remove deletes the first equal item, which is the entry just shown as long as
			// it is not also queued earlier.
			achievementsToShow.Remove(achievementsToShow[achievementsToShow.Count - 1]);
		}
	}

    void ShowAchievement(Achievement a)
    {
        // Stored so FBClick shares the achievement currently on screen.
        currentAchievement = a;

        achievementUnlockImage.gameObject.SetActive(true);

		achievementUnlockImage.SetToAchievement(a);
    }
    #endregion Trophies.
}
