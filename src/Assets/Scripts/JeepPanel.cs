/*
 * Runs one jeep item slot in the shop. It reads the slot's lock, price and selected state from the
 * Settings turret arrays at index position. A click hands this panel to
 * JeepUpgradesTab.SetCurrentSelection, which calls UpdatePrice after a purchase.
 */
using System;
using UnityEngine;

public class JeepPanel : MonoBehaviour
{

    public JeepUpgradesTab turretTab;
	public int position;
	public tk2dTextMesh costText;
    /// <summary>
    /// Reassigned from the panel's own tk2dSprite in Start, replacing any value set in the
    /// inspector.
    /// </summary>
    public tk2dSprite back;
	public tk2dSprite lockSprite;
    public GameObject coin;
    public GameObject xpLabel;



    /// <summary>
    /// Lets OnEnable, which Unity runs before Start, do the one-time setup first.
    /// </summary>
    private bool started = false;
	// Use this for initialization
    void Start()
    {
        started = true;
        if (Settings.turretLevel[position] != -1)
        {

            lockSprite.gameObject.SetActive(false);
        }
        GetComponent<AVtk2dButton>().UIItem.OnClick += MeClick;
        UpdatePrice();

        back = GetComponent<tk2dSprite>();
    }

    void MeClick()
    {
        turretTab.SetCurrentSelection(position, this);
    }
    void Update()
    {
        Boolean selected = false;
        // Position 0 is never highlighted. Any other panel is lit while it is
        // Settings.currentTurret.
        if (position > 0)
        {
            if (Settings.currentTurret == position)
            {
                selected = true;
            }
        }
        if (selected)
        {
            back.SetSprite("shop-panel-selected");
        }
        else
        {
            back.SetSprite("shop panel");
        }
     
    }

    void OnEnable()
    {
        if (!started)
            Start();
        if (lockSprite.gameObject.activeSelf)
        {
            int requiredLevel = Settings.turretLevelUnlock[position];
            if (requiredLevel > 0)
            {
                // An unlock level of n is reached once record[n - 1] is not -1, so level 4 checks
                // record[3].
                if (Settings.record[requiredLevel - 1] != -1)
                {
                    lockSprite.gameObject.SetActive(false);
                    UpdatePrice();
                }
            }
            if (Settings.turretLevel[position] != -1)
            {
                lockSprite.gameObject.SetActive(false);
            }
        }
        UpdatePrice();
    }


    public void RemoveLock()
    {
        lockSprite.gameObject.SetActive(false);
        UpdatePrice();
    }

    /// <summary>
    /// Shows the XP price while locked. Otherwise it shows the coin price of the next level,
    /// turretCost[position][level + 1], and no price at the last index.
    /// </summary>
    public void UpdatePrice()
    {
        if (lockSprite.gameObject.activeSelf)
        {
            coin.gameObject.SetActive(false);
            xpLabel.gameObject.SetActive(true);
            costText.text = AVMathFunctions.NumberCoder(Settings.turretXPCost[position], " ");
        }
        else if ((position == 8 || position == 7) && Settings.turretLevel[position] == -1)
        {
            coin.gameObject.SetActive(false);
            xpLabel.gameObject.SetActive(true);
            costText.text = AVMathFunctions.NumberCoder(Settings.turretXPCost[position], " ");
        }
        else if (Settings.turretLevel[position] < Settings.turretCost[position].Length - 1)
        {
            costText.text = AVMathFunctions.NumberCoder(Settings.turretCost[position][Settings.turretLevel[position] + 1], " ");
            costText.gameObject.SetActive(true);
            xpLabel.SetActive(false);
            coin.SetActive(true);
        }
        else
        {
            costText.gameObject.SetActive(false);
        }


    }
}
