/*
 * Fills the jeep detail area and buys shield and turret levels. SetCurrentSelection picks the
 * position and panel. BuyClick charges experience for unowned items 7 and 8 and coins otherwise,
 * then raises Settings.turretLevel, equips non-shield items and rebuilds the jeep's health from
 * the shield level. UpdateInfo shows health for position 0, damage and fire rate for the others,
 * and the buy button and level bar. A locked item opens ShopPopup, and a shortfall opens the
 * in-app purchase screen.
 */
using UnityEngine;

public class JeepUpgradesTab : MonoBehaviour
{


    /// <summary>
    /// Index 0 is the shield. The order must match the panel positions.
    /// </summary>
    AVLanguageText.eText[] turretNames = new AVLanguageText.eText[]{AVLanguageText.eText.SHIELD, AVLanguageText.eText.MACHINE_GUN, AVLanguageText.eText.CANNON, AVLanguageText.eText.FLAME_THROWER, AVLanguageText.eText.BIG_MACHINE_GUN,
	AVLanguageText.eText.LAZER,AVLanguageText.eText.TESLA_COIL,AVLanguageText.eText.ROCKET_LAUNCHER,AVLanguageText.eText.MISSILES};

    private int position = 0;
    public JeepPanel currentPanel;

    public AVtk2dButton buyBtn;
    public tk2dTextMesh buttonText;
    public tk2dTextMesh title;
    public tk2dTextMesh damage;
    public tk2dTextMesh fireRate;

    public GameObject currentIcon;

    public ShopPopup popup;
    public LevelBar levelBar;
    public AchievementChecker achCheck;
    public AudioController audioController;

    public GameObject tutorial;

    public MenuController menu;

    void Start()
    {
        buyBtn.UIItem.OnClick += BuyClick;
        UpdateInfo();
    }

    void BuyClick()
    {
        // Any buy press dismisses the tutorial, even when nothing is bought.
        tutorial.SetActive(false);
        if (position != -1)
        {
            if (currentPanel.lockSprite.gameObject.activeSelf)
            {
                ShowLockedTurret(position, currentPanel);
            }
            else if ((position == 8 || position == 7) && Settings.turretLevel[position] == -1)
            {
                if (Settings.turretXPCost[position] <= Settings.exp)
                {
                    Settings.exp = Settings.exp - Settings.turretXPCost[position];
                    Settings.turretLevel[position] = Settings.turretLevel[position] + 1;
                    // Every purchase or upgrade of a non-shield item equips it, not only the first
                    // one.
                    if (Settings.turretLevel[position] >= 0 && position != 0)
                    {
                        Settings.currentTurret = position;
                    }
                    currentPanel.UpdatePrice();
                    // turretDamage[0] holds the shield's health bonus. Max health is rebuilt as
                    // 5000 plus the bonus at the current shield level, and current health gains
                    // the same difference. When a non-shield item is bought and maxHealth was
                    // already in step, the difference is 0.
                    if (Settings.turretLevel[0] != -1)
                    {
                        int last = Settings.maxHealth;
                        Settings.maxHealth = 5000 + Settings.turretDamage[0][Settings.turretLevel[0]];
                        Settings.health += Settings.maxHealth - last;
                    }
                    audioController.PlayClip(AudioController.ClipName.buySound);
                }
                else
                {
                    menu.ToIAPS();
                }

            }
            else if (Settings.turretLevel[position] < Settings.turretCost[position].Length - 1)
            {

                if (Settings.turretCost[position][Settings.turretLevel[position] + 1] <= Settings.money)
                {
                    // The refill uses the old maximum because it runs before the level rises, and
                    // the health update below then adds the rise. For example, health 3000 of 6000
                    // with the bonus going from 1000 to 2000 refills to 6000, maxHealth becomes
                    // 7000 and health ends at 7000.
                    if (position == 0)//just bought a new shield
                    {
                        Settings.health = Settings.maxHealth;
                    }
                    Settings.money = Settings.money - Settings.turretCost[position][Settings.turretLevel[position] + 1];
                    Settings.turretLevel[position] = Settings.turretLevel[position] + 1;
                    if (Settings.turretLevel[position] >= 0 && position != 0)
                    {
                        Settings.currentTurret = position;
                    }
                    currentPanel.UpdatePrice();
                    if (Settings.turretLevel[0] != -1)
                    {
                        int last = Settings.maxHealth;
                        Settings.maxHealth = 5000 + Settings.turretDamage[0][Settings.turretLevel[0]];
                        Settings.health += Settings.maxHealth - last;
                    }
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

    void OnEnable()
    {
        UpdateInfo();
    }

    public void SetCurrentSelection(int position, JeepPanel jeepPanel)
    {
        this.position = position;
        currentPanel = jeepPanel;
        // Owned non-shield items become the current turret when selected. The shield never does.
        if (Settings.turretLevel[position] != -1)
        {
            if (position != 0)
            {
                Settings.currentTurret = position;
            }
        }

        // Moves the shared selection marker under the chosen panel at a fixed local offset.
        currentIcon.transform.parent = jeepPanel.transform;
        currentIcon.transform.localPosition = new Vector3(-0.01710892f,-0.06843612f,-0.1f);
        UpdateInfo();
    }

    public void ShowLockedTurret(int position, JeepPanel jeepPanel)
    {
        popup.gameObject.SetActive(true);
        popup.SetToTurret(position, jeepPanel);
    }

    private void UpdateInfo()
    {
        title.text = AVLanguageText.GetTranslation( turretNames[position]);
        // For the shield, the damage label is cleared and the fireRate label carries its health
        // value.
        if (position == 0)
        {
            damage.text = string.Empty;

            if (Settings.turretLevel[position] < 0)
            {
                fireRate.text = AVLanguageText.GetTranslation("health:" )+ Settings.turretDamage[position][0];;
            }
            else
            {
                fireRate.text =  AVLanguageText.GetTranslation("health:") + Settings.turretDamage[position][Settings.turretLevel[position]];
            }
        }
        else
        {
            if (Settings.turretLevel[position] < 0)
            {
                damage.text =  AVLanguageText.GetTranslation("damage:") + Settings.turretDamage[position][0];
            }
            else
            {
                damage.text =  AVLanguageText.GetTranslation("damage:") + Settings.turretDamage[position][Settings.turretLevel[position]];
            }
            float fire = -1;
            switch (position)
            {
                case 1:
                    // A level below 0 can only be -1 here, so level + 1 previews entry 0, the same
                    // entry as level 0.
                    if (Settings.turretLevel[position] < 0)
                    {
                        fire = Settings.turret1Interval[Settings.turretLevel[position] + 1];
                    }
                    else
                    {
                        fire = Settings.turret1Interval[Settings.turretLevel[position]];
                    }
                    break;
                case 2:
                    if (Settings.turretLevel[position] < 0)
                    {
                        fire = Settings.turret2Interval[Settings.turretLevel[position] + 1];
                    }
                    else
                    {
                        fire = Settings.turret2Interval[Settings.turretLevel[position]];
                    }
                    break;
                case 3:
                    if (Settings.turretLevel[position] < 0)
                    {
                        fire = Settings.turret3Interval[Settings.turretLevel[position] + 1];
                    }
                    else
                    {
                        fire = Settings.turret3Interval[Settings.turretLevel[position]];
                    }
	                break;
                case 4:
                    if (Settings.turretLevel[position] < 0)
                    {
                        fire = Settings.turret4Interval[Settings.turretLevel[position] + 1];
                    }
                    else
                    {
                        fire = Settings.turret4Interval[Settings.turretLevel[position]];
                    }
                    break;
                case 5:
                    if (Settings.turretLevel[position] < 0)
                    {
                        fire = Settings.turret5Interval[Settings.turretLevel[position] + 1];
                    }
                    else
                    {
                        fire = Settings.turret5Interval[Settings.turretLevel[position]];
                    }
                    break;
                case 7:
                    if (Settings.turretLevel[position] < 0)
                    {
                        fire = Settings.turret7Interval[Settings.turretLevel[position] + 1];
                    }
                    else
                    {
                        fire = Settings.turret7Interval[Settings.turretLevel[position]];
                    }
                    break;
                case 8:
                    if (Settings.turretLevel[position] < 0)
                    {
                        fire = Settings.turret8Interval[Settings.turretLevel[position] + 1];
                    }
                    else
                    {
                        fire = Settings.turret8Interval[Settings.turretLevel[position]];
                    }
                    break;
            }

            // Position 6 has no case above, so fire stays -1 and its rate label is blank.
            if (fire != -1)
            {
                // Same two-decimal truncation as the henchmen tab: an interval of 0.25 shows as 4.
                float fireRateF = ((1 / fire));
                if (fireRateF == 0)
                {
                    fireRateF = 1;
                }
                int fireRateI = (int)(fireRateF * 100);
                fireRateF = (float)fireRateI / 100f;

                fireRate.text = AVLanguageText.GetTranslation( "fire rate:" )+ fireRateF;
            }
            else
            {
                fireRate.text = string.Empty;
            }



        }
        // "buy" while unowned, "UPGRADE" with the level bar below the last cost index, and no
        // button at the last index.
        if (Settings.turretLevel[position] < Settings.turretCost[position].Length - 1)
        {
            buyBtn.gameObject.SetActive(true);
            if (Settings.turretLevel[position] != -1)
            {
                buttonText.text = AVLanguageText.GetTranslation(AVLanguageText.eText.UPGRADE);
                levelBar.gameObject.SetActive(true);
                levelBar.SetLevel(Settings.turretLevel[position]);
            }
            else
            {
                levelBar.gameObject.SetActive(false);
                buttonText.text = AVLanguageText.GetTranslation("buy");
            }
        }
        else
        {
            buyBtn.gameObject.SetActive(false);
            levelBar.gameObject.SetActive(true);
            levelBar.SetLevel(Settings.turretLevel[position]);
        }
    }
}
