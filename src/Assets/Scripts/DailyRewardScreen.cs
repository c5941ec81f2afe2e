/*
 * Gives a fixed reward of 500 money. Enable writes the amount, and claiming adds it, stores the
 * time as DateTime.ToBinary, saves and hides the screen.
 */
using UnityEngine;

public class DailyRewardScreen : MonoBehaviour {
	public tk2dTextMesh rewardText;
	public AVtk2dButton claimBtn;
	
	private int reward = 500;
	
	public void Enable () {
		rewardText.text = AVMathFunctions.NumberCoder(reward, " ");
	}
	
	void Start () {
		claimBtn.UIItem.OnClick += ClaimClick;
	}
	
	void ClaimClick () {
		Settings.money += reward;
		Settings.lastDailyReward = System.DateTime.Now.ToBinary();
		Settings.Save();
		gameObject.SetActive(false);
	}
}
