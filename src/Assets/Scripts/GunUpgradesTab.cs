/*
 * Drives the gun detail area of the shop. SetCurrentSelection sets position and currentPanel, and
 * UpdateInfo fills the title, DPS, clip size, buy button and level bar from Settings. BuyClick
 * spends money to raise Settings.gunLevel. A locked gun opens ShopPopup instead of buying, and too
 * little money sends the menu to the in-app purchase screen. Every buy press ends with a redraw
 * and an achievement check.
 */
using UnityEngine;

public class GunUpgradesTab : MonoBehaviour
{
    /// <summary>
    /// Indexed by position, so the order must match the panel positions.
    /// </summary>
    private string[] gunNames = new string[]{"M3", "Magnum", "Winchester", "MP40", "Shotgun",
        "Lanchester", "Thompson", "MG42"};
   
	private int[] gunFireRate = new int[]{1,2,3,4,5,6,7,8};

    public GunPanel currentPanel;

    /// <summary>
    /// Starts at 0, so the first UpdateInfo shows the first gun before any panel is clicked.
    /// </summary>
    private int position = 0;

    public GameObject currentIcon;

    public tk2dTextMesh buttonText;
    public tk2dTextMesh title;
    public tk2dTextMesh damage;
    public tk2dTextMesh fireRate;

    public AVtk2dButton buyBtn;

    public LevelBar levelBar;

    public ShopPopup popup;
	public MenuController menu;

    public GameObject upgradeTutorial;
    public AchievementChecker achCheck;
    public AudioController audioController;

	// Use this for initialization
    void Start()
    {
        buyBtn.UIItem.OnClick += BuyClick;
        UpdateInfo();
    }

    void OnEnable()
    {
        UpdateInfo();
    }
    void BuyClick()
    {
        // Any buy press dismisses the upgrade tutorial, even when nothing is bought.
        upgradeTutorial.SetActive(false);
        if (position != -1)
        {
            // currentPanel is only set by SetCurrentSelection, so buying relies on a panel having
            // been chosen first.
            if (currentPanel.lockSprite.gameObject.activeSelf)
            {
                ShowLockedGun( position, currentPanel);
               
            }
            else if (Settings.gunLevel[position] < Settings.gunCost[position].Length - 1)
            {
                // The next level's price is gunCost[position][level + 1], so an unowned gun at
                // level -1 costs entry 0.
                if (Settings.gunCost[position][Settings.gunLevel[position] + 1] <= Settings.money)
                {
                    Settings.money = Settings.money - Settings.gunCost[position][Settings.gunLevel[position] + 1];
                    Settings.gunLevel[position] = Settings.gunLevel[position] + 1;
                    // A level of 0 right after paying means this was the first purchase, which
                    // also equips the gun.
                    if (Settings.gunLevel[position] == 0)
                    {
                        Settings.currentGun = position;
                    }
                    // The panel's label must move on to the next level's price, or to nothing at
                    // the top level.
                    currentPanel.UpdatePrice();
                    audioController.PlayClip(AudioController.ClipName.buySound);
                }
                else
                {
                    menu.ToIAPS();
                }
            }
			

        }
        UpdateInfo();
        achCheck.CheckAchievements();
    }
	public void SetCurrentSelection(int position, GunPanel gunPanel){
		this.position = position;
		currentPanel = gunPanel;
		// Only owned guns become the current gun. Selecting an unowned one just shows its stats.
		if (Settings.gunLevel[position] != -1)
        {
            Settings.currentGun = position;
		}
		// Moves the single shared selection marker under the chosen panel at a fixed local offset.
		currentIcon.transform.parent = gunPanel.transform;
        currentIcon.transform.localPosition = new Vector3(-0.01710892f, -0.06843612f, -0.1f);

		UpdateInfo ();
	}

    public void ShowLockedGun(int position, GunPanel gunPanel)
    {
        popup.gameObject.SetActive(true);
        popup.SetToGun(position, gunPanel);
    }
	private void UpdateInfo(){
		title.text = gunNames[position];
         
        // An unowned gun previews its level 0 stats.
        if (Settings.gunLevel[position] < 0)
        {
            int level = 0;
            // One clip cycle is the time to empty the clip plus gunReload, which is treated as
            // milliseconds. With clip 10, rate 5 and reload 1000 this gives (2 * 1000 + 1000) /
            // 1000 = 3 s, or 20 cycles a minute. With damage 6 that is 20 * 10 * 6 = 1200 per
            // minute, or 20 per second, and the int cast drops any fraction.
            float reloadTimeSec = ((Settings.clipSize[position][level] / Settings.gunRate[position]) * 1000f + Settings.gunReload[position][level])/1000f;//Seconds to reload
            float reloadsPerMinute = 60f/ reloadTimeSec;
            float damagePerMinute = reloadsPerMinute * Settings.clipSize[position][level] * Settings.gunDamage[position][level];
            float dmgPerSec = damagePerMinute / 60f;
            damage.text =  AVLanguageText.GetTranslation("DPS:") + (int) dmgPerSec;

            fireRate.text =  AVLanguageText.GetTranslation("clip size:" )+  Settings.clipSize[position][level];
        }
        else
        {
            int level = Settings.gunLevel[position];
            float reloadTimeSec = ((Settings.clipSize[position][level] / Settings.gunRate[position]) * 1000f + Settings.gunReload[position][level]) / 1000f;//Seconds to reload
            float reloadsPerMinute = 60f / reloadTimeSec;
            float damagePerMinute = reloadsPerMinute * Settings.clipSize[position][level] * Settings.gunDamage[position][level];
            float dmgPerSec = damagePerMinute / 60f;
            damage.text = AVLanguageText.GetTranslation("DPS:" )+ (int)dmgPerSec;

            fireRate.text = AVLanguageText.GetTranslation("clip size:" )+ Settings.clipSize[position][Settings.gunLevel[position]];
        }
		
        // Below the last cost index there is still something to buy: "buy" while unowned,
        // "UPGRADE" plus the level bar once owned. At the last index the button hides and only the
        // full bar shows.
        if (Settings.gunLevel[position ] < Settings.gunCost[position].Length - 1)
        {
            buyBtn.gameObject.SetActive(true);
            if (Settings.gunLevel[position] != -1)
            {
                buttonText.text = AVLanguageText.GetTranslation(AVLanguageText.eText.UPGRADE);
                levelBar.SetLevel(Settings.gunLevel[position]);
                levelBar.gameObject.SetActive(true);
            }
            else
            {
                levelBar.gameObject.SetActive(false);
                buttonText.text = AVLanguageText.GetTranslation("buy");
            }
        }
        else
        {
            levelBar.SetLevel(Settings.gunLevel[position]);
            levelBar.gameObject.SetActive(true);
            buyBtn.gameObject.SetActive(false);
        }
	}
}
