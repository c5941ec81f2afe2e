/*
 * A purchase popup that unlocks one entry of one of four shop categories by spending XP. A SetTo*
 * call fills in the text, cost and buttons, and stores the category, index and calling panel.
 * BuyNowClick later reads that stored state, so a SetTo* call must come before any Buy Now click.
 * When XP is too low, the popup closes and the menu switches to the in-app purchase screen.
 */
using UnityEngine;

public class ShopPopup : MonoBehaviour {
	public tk2dTextMesh xpCost;
	public tk2dTextMesh contentText;
	
	public AVtk2dButton later;
	public AVtk2dButton buyNow;
	public AVtk2dButton ok;
	
	enum Screen {
		GUN,
		TURRET,
		HENCH,
		DROP
	}
	
	/// <summary>
	/// Set by the last SetTo* call and read by BuyNowClick to choose the price table and the
	/// Settings arrays to change.
	/// </summary>
	Screen screen;
	int position;
	public GunUpgradesTab gunUpgradesTab;
	GunPanel gunPanel;
	public JeepUpgradesTab jeepUpgradesTab;
	JeepPanel jeepPanel;
	public HenchmenTab henchUpgradesTab;
	HenchmenPanel henchPanel;
	DropItemsPanel dropPanel;
	public DropItemsTab dropItemsTab;
	public MenuController menu;
	public AudioController audioController;
	// Use this for initialization
	void Start () {
		later.UIItem.OnClick += LaterClick;
		buyNow.UIItem.OnClick += BuyNowClick;
		// OK shares the Later handler, so it only closes the popup.
		ok.UIItem.OnClick += LaterClick;
	}
	
	/// <summary>
	/// A level requirement of 0 shows the generic XP unlock text. Otherwise the text names the
	/// level: a value of 5 gives the translated "unlocks level" plus " 5". An index beyond the
	/// Settings arrays throws.
	/// </summary>
	public void SetToGun (int position, GunPanel panel) {
		int levelNeeded = Settings.gunLevelUnlock[position];
		if (levelNeeded == 0) {
			SetToUnlock();
		} else {
			later.gameObject.SetActive(true);
			buyNow.gameObject.SetActive(true);
			ok.gameObject.SetActive(false);
			contentText.text = AVLanguageText.GetTranslation("unlocks level") + " " + levelNeeded;
		}
		xpCost.text = AVMathFunctions.NumberCoder(Settings.gunXPCost[position], " ");
		this.position = position;
		this.screen = Screen.GUN;
		this.gunPanel = panel;
	}
	
	void SetToUnlock () {
		later.gameObject.SetActive(true);
		buyNow.gameObject.SetActive(true);
		ok.gameObject.SetActive(false);
		contentText.text = AVLanguageText.GetTranslation("xp unlock");
	}
	public void SetToTurret (int position, JeepPanel panel) {
		int levelNeeded = Settings.turretLevelUnlock[position];
		if (levelNeeded == 0) {
			SetToUnlock();
		} else {
			later.gameObject.SetActive(true);
			buyNow.gameObject.SetActive(true);
			ok.gameObject.SetActive(false);
			contentText.text = AVLanguageText.GetTranslation("unlocks level") + " " + levelNeeded;
		}
		xpCost.text = AVMathFunctions.NumberCoder(Settings.turretXPCost[position], " ");
		this.position = position;
		this.screen = Screen.TURRET;
		this.jeepPanel = panel;
	}
	
	public void SetToHench (int position, HenchmenPanel panel) {
		int levelNeeded = Settings.henchLevelUnlock[position];
		if (levelNeeded == 0) {
			SetToUnlock();
		} else {
			later.gameObject.SetActive(true);
			buyNow.gameObject.SetActive(true);
			ok.gameObject.SetActive(false);
			contentText.text = AVLanguageText.GetTranslation("unlocks level") + " " + levelNeeded;
		}
		xpCost.text = AVMathFunctions.NumberCoder(Settings.henchXPCost[position], " ");
		this.position = position;
		this.screen = Screen.HENCH;
		this.henchPanel = panel;
	}
	
	public void SetToDrop (int position, DropItemsPanel panel) {
		int levelNeeded = Settings.dropLevelUnlock[position];
		// Unlike the other three setters, this uses <= 0, so negative requirements also take the
		// generic unlock text.
		if (levelNeeded <= 0) {
			SetToUnlock();
		} else {
			later.gameObject.SetActive(true);
			buyNow.gameObject.SetActive(true);
			ok.gameObject.SetActive(false);
			contentText.text = AVLanguageText.GetTranslation("unlocks level") + " " + levelNeeded;
		}
		xpCost.text = AVMathFunctions.NumberCoder(Settings.dropXPCost[position], " ");
		this.position = position;
		this.screen = Screen.DROP;
		this.dropPanel = panel;
	}
	
	/// <summary>
	/// Only hides the popup and leaves Settings unchanged.
	/// </summary>
	void LaterClick () {
		gameObject.SetActive(false);
	}
	
	void BuyNowClick () {
		if (screen == Screen.GUN) {
			int cost = Settings.gunXPCost[position];
			if (Settings.exp >= cost) {
				Settings.exp -= cost;
				// Setting the level to 0 moves the entry off -1, which other checks such as
				// TruckPreview and ShopScreen treat as not bought.
				Settings.gunLevel[position] = 0;
				Settings.currentGun = position;
				gameObject.SetActive(false);
				gunUpgradesTab.SetCurrentSelection(position, gunPanel);
				gunPanel.RemoveLock();
				audioController.PlayClip(AudioController.ClipName.buySound);
			} else {
				gameObject.SetActive(false);
				menu.ToIAPS();
			}
		} else if (screen == Screen.TURRET) {
			int cost = Settings.turretXPCost[position];
			if (Settings.exp >= cost) {
				Settings.exp -= cost;
				Settings.turretLevel[position] = 0;
				// Index 0 never becomes the current turret. Its level instead drives max health
				// below.
				if(position != 0) {
					Settings.currentTurret = position;
				}
				gameObject.SetActive(false);
				jeepUpgradesTab.SetCurrentSelection(position, jeepPanel);
				jeepPanel.RemoveLock();
				// Max health is 5000 plus turretDamage[0] at turret 0's level, and health rises by
				// the same change so the missing amount is kept. Example: old max 5000, table
				// value 1000, health 3000 gives max 6000 and health 4000.
				if(Settings.turretLevel[0] != -1) {
					int oldMaxHealth = Settings.maxHealth;
					Settings.maxHealth = 5000 + Settings.turretDamage[0][Settings.turretLevel[0]];
					Settings.health += Settings.maxHealth - oldMaxHealth;
				}
				audioController.PlayClip(AudioController.ClipName.buySound);
			} else {
				gameObject.SetActive(false);
				menu.ToIAPS();
			}
		} else if (screen == Screen.HENCH) {
			int cost = Settings.henchXPCost[position];
			if (Settings.exp >= cost) {
				Settings.henchLevel[position] = 0;
				Settings.exp -= cost;
				// Indexes 0 and 1 are not air support. Higher indexes map down by two, so position
				// 3 sets currentAirSupport to 1.
				if (position != 0 && position != 1) {
					Settings.currentAirSupport = position - 2;
				}
				gameObject.SetActive(false);
				henchUpgradesTab.SetCurrentSelection(position, henchPanel);
				henchPanel.RemoveLock();
				audioController.PlayClip(AudioController.ClipName.buySound);
			} else {
				gameObject.SetActive(false);
				menu.ToIAPS();
			}
		} else if (screen == Screen.DROP) {
			int cost = Settings.dropXPCost[position];
			if (Settings.exp >= cost) {
				// Buying index 6 also sets the unlockedRockets flag.
				if (position == 6) {
					Settings.unlockedRockets = true;
				}
				Settings.dropLevel[position] = 0;
				// Each purchase also adds one to that item's count.
				Settings.dropCount[position] += 1;
				Settings.exp -= cost;
				if (position != 0) {
					Settings.currentDropItem = position;
				}
				gameObject.SetActive(false);
				dropItemsTab.SetCurrentSelection(position, dropPanel);
				dropPanel.RemoveLock();
				audioController.PlayClip(AudioController.ClipName.buySound);
			} else {
				gameObject.SetActive(false);
				menu.ToIAPS();
			}
		}
	}
}
