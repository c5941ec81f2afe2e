/*
 * One shop tile for a drop item. position indexes the per-item Settings arrays, where 0 is always
 * unlocked and 6 also depends on Settings.unlockedRockets. The tile decides whether its lock
 * sprite shows, shows the price as coins or XP, highlights itself while it is
 * Settings.currentDropItem, and on click passes itself to DropItemsTab.SetCurrentSelection.
 * UpdatePrice reads the lock sprite's state, so each lock change is followed by UpdatePrice.
 */
using UnityEngine;

public class DropItemsPanel : MonoBehaviour
{
	
	public	DropItemsTab	dropTab = null;
	public	int				position = 0;
	public 	tk2dTextMesh 	costText;
	tk2dSprite				back = null;
	public GameObject coin = null;	
	public GameObject xpLabel = null;
	public tk2dSprite lockSprite = null;
	void Start()
	{
		// The lock is only ever hidden here: position 0 is always unlocked; 6 stays locked while
		// rockets are not unlocked; other positions unlock when the item is owned (dropLevel not
		// -1) or needs no unlock (dropLevelUnlock -1). Otherwise the lock keeps its scene state.
		if(position ==0)
		{
			lockSprite.gameObject.SetActive(false);
		}
		else if(position ==6 && !Settings.unlockedRockets)
		{
			lockSprite.gameObject.SetActive(true);
		}
		else if(Settings.dropLevel[position]!=-1 || Settings.dropLevelUnlock[position] ==-1)
		{
			lockSprite.gameObject.SetActive(false);
		}
		
		gameObject.GetComponent<AVtk2dButton>().UIItem.OnClick+=MeClick;
		costText.text = AVMathFunctions.NumberCoder(Settings.dropCost[position]," ");
		// back is assigned here and only used in Update, which Unity first calls after Start.
		back = gameObject.GetComponent<tk2dSprite>();
		UpdatePrice();
	}
	
	/// <summary>
	/// Runs on every activation, including the first, where it runs before Start, so prices and
	/// locks refresh each time the tab reopens.
	/// </summary>
	void OnEnable()
	{
		if(position ==0)
		{
			lockSprite.gameObject.SetActive(false);
		}	
		else if(Settings.dropLevel[position]!=-1)
		{
			lockSprite.gameObject.SetActive(false);
		}
		
		
		
		costText.text = AVMathFunctions.NumberCoder(Settings.dropCost[position]," ");
		
		UpdatePrice();
	}
	
	// update is only used to swap the background of the panel
	void Update()
	{
		
		bool selected = false;
		
		if(Settings.currentDropItem ==position)
			selected = true;
		
		if(selected)
		{
			back.SetSprite("shop-panel-selected");
		}
		else
		{
			back.SetSprite("shop panel");
		}
		
	}
	
	/// <summary>
	/// Called once the item has been unlocked, so the price changes from the XP unlock cost to the
	/// purchase cost.
	/// </summary>
	public void RemoveLock()
	{
		lockSprite.gameObject.SetActive(false);
		
		UpdatePrice();
	}
	
	//call back which calls the current drop tab to change its data to selected item
	private void MeClick() {
		dropTab.SetCurrentSelection(position,this);
	}
	
	//changes prdice info text
	public void UpdatePrice()
	{
		// Rockets always show the XP label. When unlocked, the purchase cost is shown with its
		// sign flipped; when locked, the XP unlock cost is shown.
		if(position ==6)
		{
			if(Settings.unlockedRockets)
			{
				coin.gameObject.SetActive(false);
				xpLabel.gameObject.SetActive(true);
				costText.text = AVMathFunctions.NumberCoder(-Settings.dropCost[position]," ");
			}
			else
			{
				coin.gameObject.SetActive(false);
				xpLabel.gameObject.SetActive(true);
				costText.text = AVMathFunctions.NumberCoder(Settings.dropXPCost[position]," ");
			}
		}
		else if(lockSprite.gameObject.activeSelf || Settings.dropLevelUnlock[position] ==-1)
		{
			coin.gameObject.SetActive(false);
			xpLabel.gameObject.SetActive(true);
			costText.text = AVMathFunctions.NumberCoder(Settings.dropXPCost[position]," ");
		}
		else
		{
			// The sign of dropCost chooses the currency: a positive value is a coin price, and a
			// negative one is an XP price shown as positive, so -200 shows "200" with the XP
			// label.
			if(Settings.dropCost[position] >0)
			{
				coin.gameObject.SetActive(true);
				xpLabel.gameObject.SetActive(false);
				costText.text = AVMathFunctions.NumberCoder(Settings.dropCost[position]," ");
			}
			else
			{
				coin.gameObject.SetActive(false);
				xpLabel.gameObject.SetActive(true);
				costText.text = AVMathFunctions.NumberCoder(-Settings.dropCost[position]," ");
			}
			costText.gameObject.SetActive(true);
		}
	}
	
}
