using UnityEngine;

// Closes its popup when one of its buttons is clicked.
public class ClosePopup : MonoBehaviour {
	public AVtk2dButton[] closeButtons;
	
	void Start () {
		for (int i = 0; i < closeButtons.Length; i++) {
			closeButtons[i].UIItem.OnClick += Close;
		}
	}
	
	void Close () {
		gameObject.SetActive(false);
	}
}
