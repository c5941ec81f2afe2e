/*
 * Follow-up rating panel: close and not-now share one handler that only hides it, while email-us
 * hides it and opens a support email through the ratings manager.
 */
using UnityEngine;

public class Rate2 : MonoBehaviour {

	public AVtk2dButton close;
	public AVtk2dButton notNow;
	public AVtk2dButton emailUs;

	void Start()
	{
		close.UIItem.OnClick += CloseClick;
		notNow.UIItem.OnClick += CloseClick;
		emailUs.UIItem.OnClick += EmailClick;
	}

	void EmailClick()
	{
		gameObject.SetActive(false);
		AVRatingsManager.Manager.OpenEmail("support@games.example", "Mafia Shootout 2", string.Empty);
	}

	void CloseClick()
	{
		gameObject.SetActive(false);
	}
}
