/*
 * Map icon for a shop unlock tied to a level. Once that level has a record, the icon brightens to
 * white and stays unlocked. A click opens the shop on the set panel and item position.
 */
using UnityEngine;
using System.Collections;


[RequireComponent(typeof(tk2dUIItem), typeof(BoxCollider))]
public class mapunlockitem : MonoBehaviour {
	public int level;
	public tk2dSprite icon;
	tk2dUIItem m_UIItem;

	public MenuController menu;
	public ShopScreen shopScreen;
	bool locked = true;
	public ShopPanel targetPanel;
	public enum ShopPanel{
		GUN,JEEP,HENCHMEN,DROP
	}
	public int position;
	public AudioController  audioController;
	bool calledStart;

	void Start(){
		CheckIfUnlocked (true);
		calledStart = true;
		m_UIItem.OnClick += ClickListener;

	}
	
	void ClickListener(){
		menu.ToShop ();
		switch(targetPanel){
		case ShopPanel.GUN:
			shopScreen.GunUpgradesBtnClick(position);
			break;
		case ShopPanel.JEEP:
			shopScreen.JeepUpgradesBtn(position);
			break;
		case ShopPanel.HENCHMEN:
			shopScreen.HenchmenBtn(position);
			break;
		case ShopPanel.DROP:
			shopScreen.DropItemsBtn(position);
			break;
		}
	}


	#region Class Methods 
	
	void Awake()
	{
		m_UIItem = GetComponent<tk2dUIItem>();      
	}

	void OnEnable(){
		// Skipped before the first Start, which does the first check itself; later enables check
		// again.
		if (calledStart) {
			CheckIfUnlocked (false);
		}
	}

	void CheckIfUnlocked(bool onStart){
		if (locked){
			// level counts from 1, so level 1 reads record[0]; -1 means the level has no record
			// yet.
			if(Settings.record[level-1]!=-1){
				StartCoroutine (UnFade ());
				locked = false;
			}
		}
	}
	IEnumerator UnFade() {
		Color c = icon.color;
		float color = c.r;
		// Red, green and blue rise from the current red by 1 per second, so from 0 the icon
		// reaches white in about a second; alpha is not changed.
		while (color < 1) {
			color+=Time.deltaTime;
			c.r = color;
			c.g = color;
			c.b = color;
			icon.color = c;
			yield return new WaitForEndOfFrame ();
		}

		c.r = 1;
		c.g = 1;
		c.b = 1;
		icon.color = c;
	}
	#endregion 
}
