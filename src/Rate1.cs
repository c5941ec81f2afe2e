/*
 * Rating prompt panel: five stars hides it and asks the ratings manager to prompt for a rating,
 * the lower-star button opens the menu's second rating screen, close only hides it.
 */
using UnityEngine;

public class Rate1 : MonoBehaviour {

	public MenuController menu;
	public AVtk2dButton stars5;
	public AVtk2dButton stars14;
	public AVtk2dButton close;

	void Start()
	{
		close.UIItem.OnClick += CloseClick;
		stars14.UIItem.OnClick += Stars14Click;
		stars5.UIItem.OnClick += Stars5Click;
	}

	void Stars5Click()
	{
		gameObject.SetActive(false);
		AVRatingsManager.Manager.AskToRate();
	}

	void Stars14Click()
	{
		menu.ToRate2();
	}

	void CloseClick()
	{
		gameObject.SetActive(false);
	}

}
