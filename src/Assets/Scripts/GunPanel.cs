/*
 * Runs one gun slot in the shop. It reads the slot's lock, price and selected state from the
 * static Settings arrays at index position. A click hands this panel to
 * GunUpgradesTab.SetCurrentSelection, and the tab calls UpdatePrice after a purchase. In
 * Settings.gunLevel, -1 means not owned, and the last index of the gun's gunCost row means fully
 * upgraded.
 */
using System;
using UnityEngine;

public class GunPanel : MonoBehaviour
{

    public GunUpgradesTab gunTab;
    /// <summary>
    /// Index into every per-gun Settings array and into the tab's name list.
    /// </summary>
    public int position;
    public tk2dTextMesh costText;
    private tk2dSprite back;
    public tk2dSprite lockSprite;
    public GameObject coin;
    public GameObject xpLabel;



    /// <summary>
    /// Unity runs OnEnable before Start on first activation, so OnEnable checks this flag and runs
    /// the setup itself first.
    /// </summary>
    private bool started = false;
	// Use this for initialization
    void Start()
    {
        started = true;
        // Slot 0 is never shown locked. Every other slot starts unlocked only if the gun is
        // already owned.
        if (position == 0)
        {
            lockSprite.gameObject.SetActive(false);
        }
		else if( Settings.gunLevel[position] != -1 )
		{
           
            lockSprite.gameObject.SetActive(false);
        }
		 GetComponent<AVtk2dButton>().UIItem.OnClick += MeClick;
        UpdatePrice();
       
        // Update swaps this sprite every frame, so it must be set before the first Update.
        back = GetComponent<tk2dSprite>();
    }

   private void OnEnable(){
        if (!started)
            Start();
		if (lockSprite.gameObject.activeSelf){
            // A value above 0 names the level that must be reached before the slot opens. A value
            // of 0 or less means no level gate, and then only ownership removes the lock.
            int requiredLevel = Settings.gunLevelUnlock[position];
            if (requiredLevel > 0){
                // record is indexed from 0 for level 1, so an unlock level of 3 checks record[2].
                // Any entry other than -1 counts as reached.
                if (Settings.record[requiredLevel-1] != -1)
                {
                    lockSprite.gameObject.SetActive(false);
                    UpdatePrice();
                }
            }else if( Settings.gunLevel[position] != -1 ){
                lockSprite.gameObject.SetActive(false);
                UpdatePrice();
            }
            if (Settings.gunLevel[position] != -1)
            {
                lockSprite.gameObject.SetActive(false);
            }
		}
        UpdatePrice();
    }



    void MeClick()
    {
        gunTab.SetCurrentSelection(position, this);
    }

    public void RemoveLock()
    {
        lockSprite.gameObject.SetActive(false);
        UpdatePrice();
    }

	// Update is called once per frame
    void Update()
    {
        Boolean selected = false;
        // Only the current gun gets the selected background.
        if (Settings.currentGun == position)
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

	/// <summary>
	/// Shows the XP price while the slot is locked or while gun 7 is unowned. Otherwise it shows
	/// the coin price of the next level, gunCost[position][level + 1]: at level -1 that is entry 0,
	/// and at the last index the price is hidden.
	/// </summary>
	public void UpdatePrice(){

        if (lockSprite.gameObject.activeSelf)
        {
            coin.gameObject.SetActive(false);
            xpLabel.gameObject.SetActive(true);
            costText.text = AVMathFunctions.NumberCoder(Settings.gunXPCost[position], " ");
        }
        else if (position == 7 && Settings.gunLevel[position] == -1)
        {
            coin.gameObject.SetActive(false);
            xpLabel.gameObject.SetActive(true);
            costText.text = AVMathFunctions.NumberCoder(Settings.gunXPCost[position], " ");
        }else if (Settings.gunLevel[position] < Settings.gunCost[position].Length - 1)
        {
            coin.gameObject.SetActive(true);
            xpLabel.gameObject.SetActive(false);
            costText.text = AVMathFunctions.NumberCoder( Settings.gunCost[position][Settings.gunLevel[position] + 1], " ");
            costText.gameObject.SetActive(true);
        }
        else
        {
            costText.gameObject.SetActive(false);
        }


	}
}
