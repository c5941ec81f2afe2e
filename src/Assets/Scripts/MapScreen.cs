/*
 * On each enable, gives every level button the menu and its index; the back button and Escape both
 * return to the title.
 */
using UnityEngine;

public class MapScreen : MonoBehaviour {
	public LevelBtn[] levels;
	public AVtk2dButton backBtn;
	public MenuController menu;
	
	void OnEnable () {
		for (int i = 0; i < levels.Length; i++) {
			levels[i].SetMenuController(menu, i);
		}
	}
	
	void Start () {
		backBtn.UIItem.OnClick += BackClick;
	}
	
	void BackClick () {
		menu.ToTitle();
	}
	
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			BackClick();
		}
	}
}
