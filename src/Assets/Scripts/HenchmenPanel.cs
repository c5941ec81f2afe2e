/*
 * Runs one henchman or air-support slot in the shop. It reads the slot's lock, price and selected
 * state from Settings at index position, and a click hands this panel to
 * HenchmenTab.SetCurrentSelection. Positions 0 and 1 are the defenders. Positions from 2 up map to
 * Settings.currentAirSupport with an offset of 2.
 */
using System;
using UnityEngine;

public class HenchmenPanel : MonoBehaviour
{

    public HenchmenTab henchTab;
    public int position;
    public tk2dTextMesh costText;
    private tk2dSprite back;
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
        if (Settings.henchLevel[position] != -1)
        {

            lockSprite.gameObject.SetActive(false);
        }
        GetComponent<AVtk2dButton>().UIItem.OnClick += MeClick;
        UpdatePrice();

        // Update swaps this sprite every frame.
        back = GetComponent<tk2dSprite>();
    }

    void Update()
    {
        Boolean selected = false;
        // Air supports are lit one at a time, so position 3 is lit when currentAirSupport is 1.
        // Defenders 0 and 1 are lit whenever they are owned, so both can show as selected at once.
        if (position > 1)
        {
            if (Settings.currentAirSupport + 2 == position)
            {
                selected = true;
            }
        }
        else if (position == 1 && Settings.henchLevel[1] > -1)
        {
            selected = true;
        }
        else if (position == 0 && Settings.henchLevel[0] > -1)
        {
            selected = true;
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

    public void RemoveLock()
    {
        lockSprite.gameObject.SetActive(false);
        UpdatePrice();
    }
    void MeClick()
    {
        henchTab.SetCurrentSelection(position, this);
    }

    void OnEnable()
    {
        if (!started)
            Start();
        if (lockSprite.gameObject.activeSelf)
        {
            int requiredLevel = Settings.henchLevelUnlock[position];
            // An unlock level of n is reached once record[n - 1] holds anything other than -1. A
            // value of 0 or less means there is no level gate.
            if (requiredLevel > 0)
            {
                if (Settings.record[requiredLevel - 1] != -1)
                {
                    lockSprite.gameObject.SetActive(false);
                    UpdatePrice();
                }
            }
            if (Settings.henchLevel[position] != -1)
            {
                lockSprite.gameObject.SetActive(false);
            }
        }
        UpdatePrice();
    }

	/// <summary>
	/// Shows the XP price while locked or while slot 6 is unowned. Otherwise it shows the coin
	/// price of level + 1, and no price once the level reaches the last cost index.
	/// </summary>
	public void UpdatePrice(){

        if (lockSprite.gameObject.activeSelf)
        {
            coin.gameObject.SetActive(false);
            xpLabel.gameObject.SetActive(true);
            costText.text = AVMathFunctions.NumberCoder(Settings.henchXPCost[position], " ");
        }
        else if (position == 6 && Settings.henchLevel[position] == -1)
        {
            coin.gameObject.SetActive(false);
            xpLabel.gameObject.SetActive(true);
            costText.text = AVMathFunctions.NumberCoder(Settings.henchXPCost[position], " ");
        }else if (Settings.henchLevel[position] < Settings.henchCost[position].Length - 1)
        {
            costText.text = AVMathFunctions.NumberCoder(Settings.henchCost[position][Settings.henchLevel[position] + 1], " ");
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
