/*
 * Detail panel for the selected drop item. DropItemsPanel clicks set its position, and Buy and
 * Upgrade spend Settings money or XP on that item. UpdateInfo redraws the name, count, stats,
 * level bar and upgrade cost from Settings. It runs after each change and on every enable. Locked
 * items open the ShopPopup, and a player who lacks funds is sent to MenuController.ToIAPS.
 */
using UnityEngine;

public class DropItemsTab : MonoBehaviour {

	private int		position = 0;
	
	public 	DropItemsPanel 	currentPanel = null;
	public	AVtk2dButton	buyBtn = null;
	public	GameObject		currentIcon = null;
	public	tk2dTextMesh	nameText = null;
	
	public	tk2dTextMesh	amountText = null;
	public	tk2dTextMesh	detailText = null;
	
	
	
	
	public	AVtk2dButton	upgradeBtn = null;
	public	tk2dTextMesh	upgradeCostText = null;
	public	LevelBar		levelBar = null;
	
	
	public	ShopPopup popup  = null;
	
	public	MenuController		menu = null;
	
	public	AchievementChecker	achCheck = null;
	/// <summary>
	/// Display names in the same order as DropItemsPanel positions 0–6, so names[position] matches
	/// the Settings arrays.
	/// </summary>
	AVLanguageText.eText[] names = new AVLanguageText.eText[] { AVLanguageText.eText.GRENADES,
	AVLanguageText.eText.OIL,		AVLanguageText.eText.EXPLOSIVE_BARRELS,
	AVLanguageText.eText.SPIKES,		AVLanguageText.eText.SMOKE,AVLanguageText.eText.MOLOTOV,AVLanguageText.eText.ROCKETS};
	public	AudioController		audioController = null;
	
	void Start () {
		
		buyBtn.UIItem.OnClick+=BuyClick;
		upgradeBtn.UIItem.OnClick+=UpgradeClick;
		UpdateInfo();
	}

	void OnEnable()
	{
		UpdateInfo();
	}
	
	/// <summary>
	/// Needs an owned item (level not -1) and money of at least the cost for the current level. For
	/// costs {100,250,500} at level 1, 250 is paid and the level becomes 2. UpdateInfo hides the
	/// button once the level reaches the table's length.
	/// </summary>
	private void UpgradeClick() {
			if(Settings.dropLevel[position] != -1)
			{
				if(Settings.money>=Settings.dropUpgradeCost[position][Settings.dropLevel[position]])
				{
					Settings.money-=Settings.dropUpgradeCost[position][Settings.dropLevel[position]];
					Settings.dropLevel[position]++;
					UpdateInfo();
					audioController.PlayClip(AudioController.ClipName.buySound);
				}
			}
		achCheck.CheckAchievements();
	}
	
	/// <summary>
	/// Checks in order: locked rockets, then the panel's lock sprite, then an XP cost (a negative
	/// dropCost, paid by adding it to exp), then a coin cost. If none applies, including a dropCost
	/// of exactly 0, the IAP screen opens.
	/// </summary>
	private void BuyClick() {
		if(position ==6 && !Settings.unlockedRockets)
		{
			ShowLockedDrop(position,currentPanel);
		}
		else
		if(position!=-1)
		{
			if(currentPanel.lockSprite.gameObject.activeSelf)
			{
				ShowLockedDrop(position,currentPanel);
			}
			else if(Settings.dropCost[position] <0 && -Settings.dropCost[position] <= Settings.exp)
			{
				Settings.exp+=Settings.dropCost[position];
				Settings.dropCount[position]+=1;
				audioController.PlayClip(AudioController.ClipName.buySound);
			}
			else if(Settings.dropCost[position] > 0 && Settings.dropCost[position] <= Settings.money)
			{
				Settings.money-=Settings.dropCost[position];
				Settings.dropCount[position]+=1;
				audioController.PlayClip(AudioController.ClipName.buySound);
			}
			else 
				menu.ToIAPS();
		}
		UpdateInfo();
		achCheck.CheckAchievements();
	}
	
	/// <summary>
	/// The tab always shows the clicked item, but Settings.currentDropItem changes only when that
	/// item is unlocked, so a locked tile can be viewed without being selected.
	/// </summary>
	public	void SetCurrentSelection(int position, DropItemsPanel panel)
	{
		this.position = position;
		
		if((!panel.lockSprite.gameObject.activeSelf && position !=6) || (position ==6&& Settings.unlockedRockets))
		{
			Settings.currentDropItem = position;
		}
		
		currentPanel = panel;
		currentIcon.transform.parent = panel.transform;
		// currentIcon is placed under the clicked panel with a fixed offset, so the selection
		// marker moves with that tile.
		currentIcon.transform.localPosition = new Vector3(-0.01710892f,-0.06843612f,-0.1f);
		
		UpdateInfo();
	}
	
	public	void ShowLockedDrop(int position,DropItemsPanel dropPanel)
	{
		popup.gameObject.SetActive(true);
		popup.SetToDrop(position,dropPanel);
	}
	
	/// <summary>
	/// Items 1 and 4 show a duration from dropTime; all others show damage from dropDamage. An
	/// unowned item (level -1) shows its level-0 stats.
	/// </summary>
	private void UpdateInfo()
	{
		nameText.text = AVLanguageText.GetTranslation(names[position]);
		amountText.text = "x"+Settings.dropCount[position];
		switch(position)
		{
			case 0:
			if(Settings.dropLevel[0] ==-1)
				detailText.text = AVLanguageText.GetTranslation("Damage:")+Settings.dropDamage[0][0];
			else
				detailText.text = AVLanguageText.GetTranslation("Damage:")+Settings.dropDamage[0][Settings.dropLevel[0]];
			break;
			case 1:
			if(Settings.dropLevel[1] ==-1)
				detailText.text = AVLanguageText.GetTranslation("Duration:")+Settings.dropTime[1][0];
			else
				detailText.text = AVLanguageText.GetTranslation("Duration:")+Settings.dropTime[1][Settings.dropLevel[1]];
			break;
			case 2:
			if(Settings.dropLevel[2] ==-1)
				detailText.text = AVLanguageText.GetTranslation("Damage:")+Settings.dropDamage[2][0];
			else
				detailText.text = AVLanguageText.GetTranslation("Damage:")+Settings.dropDamage[2][Settings.dropLevel[2]];
			break;
			case 3:
			if(Settings.dropLevel[3] ==-1)
				detailText.text = AVLanguageText.GetTranslation("Damage:")+Settings.dropDamage[3][0];
			else
				detailText.text = AVLanguageText.GetTranslation("Damage:")+Settings.dropDamage[3][Settings.dropLevel[3]];
			break;
			case 4:
			if(Settings.dropLevel[4] ==-1)
				detailText.text = AVLanguageText.GetTranslation("Duration:")+Settings.dropTime[4][0];
			else
				detailText.text =AVLanguageText.GetTranslation("Duration:")+Settings.dropTime[4][Settings.dropLevel[4]];
			break;
			case 5:
			if(Settings.dropLevel[5] ==-1)
				detailText.text = AVLanguageText.GetTranslation("Damage:")+Settings.dropDamage[5][0];
			else
				detailText.text = AVLanguageText.GetTranslation("Damage:")+Settings.dropDamage[5][Settings.dropLevel[5]];
			break;
			case 6:
			if(Settings.dropLevel[6] ==-1)
				detailText.text = AVLanguageText.GetTranslation("Damage:")+Settings.dropDamage[6][0];
			else
				detailText.text = AVLanguageText.GetTranslation("Damage:")+Settings.dropDamage[6][Settings.dropLevel[6]];
			break;
		}
		levelBar.SetLevel(Settings.dropLevel[position]);
		// An unowned item hides the upgrade button but still shows the first upgrade cost. The
		// button shows only while the level is a valid index into dropUpgradeCost[position].
		if(Settings.dropLevel[position] ==-1)
		{
			upgradeBtn.gameObject.SetActive(false);
			upgradeCostText.text = AVMathFunctions.NumberCoder(Settings.dropUpgradeCost[position][0]," ");	
		}
		else
		if(Settings.dropLevel[position] <Settings.dropUpgradeCost[position].Length)
		{
			upgradeBtn.gameObject.SetActive(true);
			upgradeCostText.text = AVMathFunctions.NumberCoder(Settings.dropUpgradeCost[position][Settings.dropLevel[position]]," ");	
		}
		else
			upgradeBtn.gameObject.SetActive(false);
	}
}
