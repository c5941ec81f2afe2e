using UnityEngine;

public class LevelFailedScreen : MonoBehaviour {
	//Missions complete stats
	public tk2dTextMesh kills;
	public tk2dTextMesh accuracy;
	public tk2dTextMesh money;
	public tk2dTextMesh xp;
	public AVtk2dButton continueBtn;
	
	//Menu Helper
	public MenuController menu;
	
	//Okay we got news stats
	void OnEnable(){
		//money
		kills.text = AVMathFunctions.NumberCoder(Settings.statKills, " ") + string.Empty;
		money.text = AVMathFunctions.NumberCoder(Settings.statMoney, " ") + string.Empty;
		xp.text = AVMathFunctions.NumberCoder(Settings.statXP, " ") + string.Empty;
		
		// When no shots were fired this is zero, and accuracy shows 0% instead of dividing by
		// zero.
		float _totalSum = (float)Settings.statHits + (float)Settings.statMiss;
		
		//Accuracy
		if(_totalSum <= 0.0f){
			accuracy.text = "0%";
		}else{
			// Truncates rather than rounds, so 2 hits and 1 miss give 66%.
			accuracy.text = ((int)(((float)Settings.statHits / ((float)Settings.statHits + (float)Settings.statMiss))*100)) + "%";
		}
	}
	
	// Use this for initialization
	void Start () {
		continueBtn.UIItem.OnClick+=ContinueClick;
	}
	void ContinueClick(){
		menu.ToShop ();
	}
	// Update is called once per frame
	void Update () {
		// Escape leaves the same way as the Continue button.
		if(Input.GetKeyDown(KeyCode.Escape)){
			ContinueClick();
		}
	}

}
