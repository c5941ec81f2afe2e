/*
 * Fills the henchman detail area for the selected slot and handles buying. SetCurrentSelection
 * stores position and the panel. BuyClick raises Settings.henchLevel by paying coins, or
 * experience for an unowned slot 6, and UpdateInfo redraws the title, damage, fire rate, button
 * and level bar. A locked slot opens ShopPopup, and too little money or experience opens the
 * in-app purchase screen.
 */
using UnityEngine;

public class HenchmenTab : MonoBehaviour
{

    /// <summary>
    /// One entry per panel position from 0 to 6, looked up by position.
    /// </summary>
    AVLanguageText.eText[] names = new AVLanguageText.eText[]{AVLanguageText.eText.DEFENDER1,AVLanguageText.eText.DEFENDER2
    ,AVLanguageText.eText.AIR1,AVLanguageText.eText.AIR2,AVLanguageText.eText.AIR3,AVLanguageText.eText.AIR5,AVLanguageText.eText.AIR4 };

    public tk2dTextMesh buttonText;
    public tk2dTextMesh title;
    public tk2dTextMesh damage;
    public tk2dTextMesh fireRate;

	public MenuController menu;

    private int position = 0;

    public HenchmenPanel currentPanel;

    public AVtk2dButton buyBtn;
    public GameObject currentIcon;

    public LevelBar levelBar;
    public ShopPopup popup;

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
        if (position != -1)
        {
            if (currentPanel.lockSprite.gameObject.activeSelf)
            {
                ShowLockedHench(position, currentPanel);
            }
            else if (position == 6 && Settings.henchLevel[position] == -1)
            {
                if (Settings.henchXPCost[position] <= Settings.exp)
                {
                    Settings.exp = Settings.exp - Settings.henchXPCost[position];
                    Settings.henchLevel[position] = Settings.henchLevel[position] + 1;
                    // The first purchase of an air support equips it, so buying slot 6 sets
                    // currentAirSupport to 4.
                    if (Settings.henchLevel[position] == 0 && position > 1)
                    {
                        Settings.currentAirSupport = position - 2;
                    }
                    currentPanel.UpdatePrice();

                    audioController.PlayClip(AudioController.ClipName.buySound);
                }
                else
                {
                    menu.ToIAPS();
                }

            }
            else if (Settings.henchLevel[position] < Settings.henchCost[position].Length - 1)
            {

                // The next level's price is henchCost[position][level + 1], so an unowned slot
                // pays entry 0.
                if (Settings.henchCost[position][Settings.henchLevel[position] + 1] <= Settings.money)
                {
                    Settings.money = Settings.money - Settings.henchCost[position][Settings.henchLevel[position] + 1];
                    Settings.henchLevel[position] = Settings.henchLevel[position] + 1;
                    // Defenders have no equip step. Only air supports switch currentAirSupport.
                    if (Settings.henchLevel[position] == 0 && position > 1)
                    {
                        Settings.currentAirSupport = position - 2;
                    }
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
        // Runs after every buy press, whether or not anything was bought.
        achCheck.CheckAchievements();
    }

    public void SetCurrentSelection(int position, HenchmenPanel henchmenPanel)
    {
        this.position = position;
        currentPanel = henchmenPanel;
        // Selecting an owned air support equips it. Defenders and unowned slots only change the
        // displayed stats.
        if (Settings.henchLevel[position] != -1)
        {
            if (position > 1)
            {
                Settings.currentAirSupport = position - 2;
            }
        }
        currentIcon.transform.parent = henchmenPanel.transform;
        currentIcon.transform.localPosition = new Vector3(-0.01710892f,-0.06843612f,-0.1f);

        UpdateInfo();
    }

    public void ShowLockedHench(int position, HenchmenPanel henchmenPanel)
    {
        popup.gameObject.SetActive(true);
        popup.SetToHench(position, henchmenPanel);
    }

    private void UpdateInfo()
    {

        title.text = AVLanguageText.GetTranslation(names[position]);
        // Unowned slots preview their level 0 damage.
        if (Settings.henchLevel[position] < 0)
        {
            damage.text = AVLanguageText.GetTranslation("damage:" ) + Settings.henchDamage[position][0];
        }
        else
        {
            damage.text = AVLanguageText.GetTranslation("damage:")+ Settings.henchDamage[position][Settings.henchLevel[position]];
        }

        // -1 marks "no interval". Slot 6 has no case below, so it shows no fire rate.
        float fire = -1;
        switch (position)
        {
            // Defenders have one interval per level, while air supports have a single fixed value.
            case 0:
                if (Settings.henchLevel[0] == -1)
                {
                    fire = Settings.defender1Interval[0];
                }
                else
                {
                    fire = Settings.defender1Interval[Settings.henchLevel[0]];
                }
                break;
            case 1:
                if (Settings.henchLevel[1] == -1)
                {
                    fire = Settings.defender2Interval[0];
                }
                else
                {
                    fire = Settings.defender2Interval[Settings.henchLevel[1]];
                }
                break;
            case 2:
                fire = Settings.air1Interval;
                break;
            case 3:
                fire = Settings.air2Interval;
                break;
            case 4:
                fire = Settings.air3Interval;
                break;
            case 5:
                fire = Settings.air5Interval;
                break;
        }
        if (fire != -1)
        {
            // The rate is the inverse of the interval, truncated to two decimals. An interval of
            // 0.3 gives 3.333..., which becomes 333 after scaling and 3.33 on screen. A zero rate
            // is shown as 1.
            float fireRateF = ((1 / fire));
            if (fireRateF == 0)
            {
                fireRateF = 1;
            }
            int fireRateI = (int)(fireRateF * 100);
            fireRateF = (float)fireRateI / 100f;

            fireRate.text = AVLanguageText.GetTranslation("fire rate:") + fireRateF;
        }else{
                fireRate.text = string.Empty;
            } 
        // "buy" while the level is -1, "UPGRADE" with the level bar below the last cost index, and
        // no button at the last index.
        if (Settings.henchLevel[position] < Settings.henchCost[position].Length - 1)
        {
            buyBtn.gameObject.SetActive(true);
            if (Settings.henchLevel[position] != -1)
            {
                buttonText.text = AVLanguageText.GetTranslation(AVLanguageText.eText.UPGRADE);
                levelBar.gameObject.SetActive(true);
                levelBar.SetLevel(Settings.henchLevel[position]);
            }else{
                buttonText.text = AVLanguageText.GetTranslation("buy");
                levelBar.gameObject.SetActive(false);
            }
        }
        else
        {
            levelBar.gameObject.SetActive(true);
            levelBar.SetLevel(Settings.henchLevel[position]);
            buyBtn.gameObject.SetActive(false);
        }

    }
}
