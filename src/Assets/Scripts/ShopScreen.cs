/*
 * Runs the shop screen: four category tabs with one visible at a time, balances redrawn every
 * frame, health repair bought with money and repair kits bought with XP. On enabling, health at
 * zero or below is restored to the starting value. At most one of three one-off prompts then runs,
 * and each is guarded by a Settings flag that is saved at once so it does not come back. The back
 * button, the continue button and Escape all return to the map.
 */
using UnityEngine;

public class ShopScreen : MonoBehaviour {

	public AVtk2dButton backBtn;
	public AVtk2dButton continueBtn;
	
	public MenuController menu;
	
	public AudioController audioController;
	
	public GameObject tabGunUpgrades;
	public GameObject tabJeepUpgrades;
	public GameObject tabHenchmen;
	public GameObject tabDropItems;
	
	public AVtk2dButton buyCoinsBtn;
	public AVtk2dButton gunUpgradesBtn;
	public AVtk2dButton jeepUpgradesBtn;
	public AVtk2dButton henchmenBtn;
	public AVtk2dButton dropItemsBtn;
	
	public tk2dTextMesh moneyText;
	public tk2dTextMesh expText;
	
	public tk2dTextMesh repairText;
	public AVtk2dButton repairBtn;
	public tk2dTextMesh repairBtnTxt;
	public tk2dTextMesh repairBtnAmtTxt;
	public AVtk2dButton repairKitBtn;
	public tk2dTextMesh repairKitBtnTxt;
	
	public tk2dTextMesh healthTxt;
	
	public tk2dUIScrollableArea gunScroll;
	public tk2dUIScrollableArea jeepScroll;
	public tk2dUIScrollableArea henchScroll;
	public tk2dUIScrollableArea dropScroll;
	
	public GameObject upgradeTutiorial;
	public GameObject shieldTutiorial;
	public GameObject buyMG42;
	public AVtk2dButton buyMG42Btn;
	
	public AVtk2dButton topLeft;
	
	void OnEnable () {
		if(Settings.health <= 0) {
			Settings.health = Settings.startHealth;
		}
		
		if(Settings.completedTutorial == true && Settings.completedUpgradeTutorial == false) {
			// Raises money to at least gunCost[0][1] and leaves higher balances alone; money 200
			// against a cost of 500 becomes 500.
			if(Settings.money < Settings.gunCost[0][1]) {
				Settings.money = Settings.gunCost[0][1];
			}
			upgradeTutiorial.SetActive(true);
			Settings.completedUpgradeTutorial = true;
			Settings.Save();
			GunUpgradesBtnClick();
		} else if(Settings.completedShieldTutorial == false && Settings.deaths >= 1 && Settings.turretLevel[0] == -1) {
			if(Settings.money < Settings.turretCost[0][0]) {
				Settings.money = Settings.turretCost[0][0];
			}
			shieldTutiorial.SetActive(true);
			Settings.completedShieldTutorial = true;
			Settings.Save();
			JeepUpgradesBtn();
		} else if(Settings.deaths >= 3 && Settings.gunLevel[7] == -1 && Settings.shownMG42 == false) {
			Settings.shownMG42 = true;
			Settings.Save();
			buyMG42.SetActive(true);
		}
		
		// Repeated here as well as in Start, so the labels refresh on every re-enable of the
		// screen.
		repairBtnTxt.text = AVMathFunctions.NumberCoder(Settings.repairCost, " ");
		repairBtnAmtTxt.text = AVMathFunctions.NumberCoder(Settings.repairAmount, " ");
		repairKitBtnTxt.text = AVMathFunctions.NumberCoder(Settings.repairKitCost, " ");
	}
	
	void Start () {
		backBtn.UIItem.OnClick += BackClick;
		continueBtn.UIItem.OnClick += BackClick;
		
		buyCoinsBtn.UIItem.OnClick += BuyCoinsBtnClick;
		
		gunUpgradesBtn.UIItem.OnClick += GunUpgradesBtnClick;
		jeepUpgradesBtn.UIItem.OnClick += JeepUpgradesBtn;
		henchmenBtn.UIItem.OnClick += HenchmenBtn;
		dropItemsBtn.UIItem.OnClick += DropItemsBtn;
		
		repairBtn.UIItem.OnClick += RepairClick;
		repairKitBtn.UIItem.OnClick += BuyRepairKitClick;
		
		repairBtnTxt.text = AVMathFunctions.NumberCoder(Settings.repairCost, " ");
		repairBtnAmtTxt.text = AVMathFunctions.NumberCoder(Settings.repairAmount, " ");
		repairKitBtnTxt.text = AVMathFunctions.NumberCoder(Settings.repairKitCost, " ");
		
		topLeft.UIItem.OnClick += BuyCoinsBtnClick;
		// An anonymous delegate, because the click event takes no arguments and the overload needs
		// the index 7.
		buyMG42Btn.UIItem.OnClick += delegate { GunUpgradesBtnClick(7); };
	}
	
	void RepairClick () {
		// At full health nothing is charged. A repair can overshoot and is clamped, but the full
		// cost is still taken. Example: max 5000, health 4800, amount 500 gives 5000.
		if(Settings.health < Settings.maxHealth) {
			if(Settings.money >= Settings.repairCost) {
				Settings.money -= Settings.repairCost;
				Settings.health += Settings.repairAmount;
				if(Settings.health > Settings.maxHealth) {
					Settings.health = Settings.maxHealth;
				}
				audioController.PlayClip(AudioController.ClipName.repair);
			} else {
				menu.ToIAPS();
			}
		}
	}
	
	/// <summary>
	/// Repair kits are paid for in XP, not money, and are only counted here.
	/// </summary>
	void BuyRepairKitClick () {
		if(Settings.exp >= Settings.repairKitCost) {
			Settings.exp -= Settings.repairKitCost;
			Settings.repairKit += 1;
			audioController.PlayClip(AudioController.ClipName.buySound);
		} else {
			menu.ToIAPS();
		}
	}
	
	void Update () {
		moneyText.text = AVMathFunctions.NumberCoder(Settings.money, " ");
		expText.text = AVMathFunctions.NumberCoder(Settings.exp, " ");
		// Health is cast to int before formatting, which drops any fraction.
		healthTxt.text = AVMathFunctions.NumberCoder((int)Settings.health, " ")+" / "+AVMathFunctions.NumberCoder(Settings.maxHealth, " ");
		repairText.text = AVMathFunctions.NumberCoder(Settings.repairKit, " ");
		if(Input.GetKeyDown(KeyCode.Escape)) {
			this.BackClick();
		}
	}
	
	void BuyCoinsBtnClick () {
		menu.ToIAPS();
	}
	
	public void GunUpgradesBtnClick () {
		HideAll();
		tabGunUpgrades.SetActive(true);
	}
	public void JeepUpgradesBtn () {
		HideAll();
		tabJeepUpgrades.SetActive(true);
	}
	public void HenchmenBtn () {
		HideAll();
		tabHenchmen.SetActive(true);
	}
	public void DropItemsBtn () {
		HideAll();
		tabDropItems.SetActive(true);
	}
	
	/// <summary>
	/// Scrolls in proportion to the index over the last index. With eight guns, position 7 gives
	/// 1.0, the end, and position 0 gives the start.
	/// </summary>
	public void GunUpgradesBtnClick (int position) {
		HideAll();
		tabGunUpgrades.SetActive(true);
		gunScroll.SetScrollPercentWithoutEvent((float)position/(Settings.gunLevel.Length-1));
	}
	public void JeepUpgradesBtn (int position) {
		HideAll();
		tabJeepUpgrades.SetActive(true);
		jeepScroll.SetScrollPercentWithoutEvent((float)position/(Settings.turretLevel.Length-1));
	}
	public void HenchmenBtn (int position) {
		HideAll();
		tabHenchmen.SetActive(true);
		henchScroll.SetScrollPercentWithoutEvent((float)position/(Settings.henchLevel.Length-1));
	}
	public void DropItemsBtn (int position) {
		HideAll();
		tabDropItems.SetActive(true);
		dropScroll.SetScrollPercentWithoutEvent((float)position/(Settings.dropLevel.Length-1));
	}
	
	void BackClick () {
		menu.ToMap(false);
	}
	
	/// <summary>
	/// Every tab switch goes through here, so only one tab is ever left active.
	/// </summary>
	void HideAll () {
		tabGunUpgrades.SetActive(false);
		tabJeepUpgrades.SetActive(false);
		tabHenchmen.SetActive(false);
		tabDropItems.SetActive(false);
	}
	
	
}
