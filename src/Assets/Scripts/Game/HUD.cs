/*
 * Runs the in-game overlay: health, ammo, drop count, progress, reload bar, air charge, pause
 * screen and tutorial prompts. Start wires button clicks to Game. Game sends state back in through
 * SetData, SetReloadTime and SetAirValue. A tutorial moves its button next to the prompt and saves
 * the old position. Clicking the button tweens it back, and OnEnable snaps back any button still
 * out of place.
 */
using UnityEngine;
using System.Collections;

public class HUD : MonoBehaviour {
	public tk2dTextMesh healthTxt;
	public tk2dTextMesh ammoTxt;
	public AVtk2dButton reloadBtn;
	public AVtk2dButton pauseBtn;
	public AVtk2dButton airBtn;
	public AVtk2dButton dropBtn;
	public Game game;
	public GameObject reloadWarning,reloadBar,reloadBlue,pauseScreen;
	public AVtk2dButton resumeBtn,quitBtn;
	public MenuController menu;
	/// <summary>
	/// Total length and elapsed time of the current reload in seconds, which drive the fill of
	/// reloadBar.
	/// </summary>
	float fullReloadTime,reloadTime;
	public AirSupportCharge airCharge;
	public GameObject airGlow;
	/// <summary>
	/// Last charge given to SetAirValue; AirClick acts only when it is at least 1.
	/// </summary>
	float airValue;
	public GameObject repairScreen;
	public GameObject tapToShoot;
	public GameObject mouseToShoot;
	public tk2dTextMesh pressToReload;
	public GameObject reloadGlow;
	public tk2dTextMesh pressForGrenade;
	public tk2dTextMesh pressForAir;
	public GameObject grenadeGlow;
	/// <summary>
	/// Positions of the reload, drop and air buttons before a tutorial moved them, used to put them
	/// back.
	/// </summary>
	Vector3 reloadStart,grenadeStart,airStart;
	public GameObject heart,heartPulse;
	public GameObject boxTutorial;
	public LevelProgressBar progress;
	public tk2dTextMesh dropAmountText;
	public GameObject civilianTutorial;
	/// <summary>
	/// hidShootTutorial stops a delayed shoot prompt from appearing after it was hidden;
	/// noShowReload blocks the reload prompt after HideButtons.
	/// </summary>
	bool hidShootTutorial,noShowReload;
	public GameObject barrelTutorial;
	public AudioController  audioController;
	/// <summary>
	/// Seconds left before the next pulse sound while health is low.
	/// </summary>
	float toNextBeat;

	void Start(){
		reloadBtn.UIItem.OnClick += ReloadClick;
		airBtn.UIItem.OnClick += AirClick;

		dropBtn.UIItem.OnClick += DropClick;
		pauseBtn.UIItem.OnClick += PauseClick;
		resumeBtn.UIItem.OnClick += ResumeClick;
		quitBtn.UIItem.OnClick += QuitClick;
	
	}	

	public void SetBossLevel(bool bossLevel){
		progress.gameObject.SetActive (!bossLevel);
		
	}
	public void ShowShootTutorial(){
	
		// The prompt appears after one second, but the reload and drop buttons hide at once.
		StartCoroutine (DelayTextShowing (tapToShoot));
		reloadBtn.gameObject.SetActive (false);
		dropBtn.gameObject.SetActive (false);
	
	}
	public void HideBoxTutorial(){
		boxTutorial.SetActive (false);
	}
	public void  ShowBoxTutorial(){
		boxTutorial.SetActive (true);
	}
	public void ResetVisibilities() {
		reloadBtn.gameObject.SetActive (true);
		dropBtn.gameObject.SetActive (true);
		pauseBtn.gameObject.SetActive (true);
		tapToShoot.SetActive (false);
		mouseToShoot.SetActive (false);
	}
	public void ShowCivilianTutorial(){
		StartCoroutine (DelayTextShowing (civilianTutorial));
		StartCoroutine(RemoveCivTut());
		
		
	}
	IEnumerator RemoveCivTut() {
		// Counted from the request, so the tip stays visible for about six seconds after its
		// one-second delay.
		yield return new WaitForSeconds(7);
		civilianTutorial.SetActive(false);
	}
	public void ShowGrenadeTutorial(int dropItem = 0){
		StartCoroutine (DelayGrenade(dropItem));
	}
	
	IEnumerator DelayGrenade(int dropItem){
		yield return new WaitForSeconds (1.5f);
		// The text key is "drop tutorial " plus the item number, so item 2 looks up "drop tutorial
		// 2".
		pressForGrenade.text = AVLanguageText.GetTranslation ("drop tutorial "+dropItem); 
		pressForGrenade.gameObject.SetActive (true);
		grenadeGlow.SetActive (true);
		reloadBtn.gameObject.SetActive (false);
		pauseBtn.gameObject.SetActive (false);
		dropBtn.gameObject.SetActive (true);
		dropAmountText.gameObject.SetActive (false);
		// The drop button's position is saved only after this extra tenth of a second, then the
		// button is moved 0.9 units above the prompt.
		yield return new WaitForSeconds (0.1f);
		grenadeStart = new Vector3 (dropBtn.transform.position.x, dropBtn.transform.position.y, dropBtn.transform.position.z);
		dropBtn.transform.position = new Vector3(pressForGrenade.transform.position.x, pressForGrenade.transform.position.y + 0.9f, pressForGrenade.transform.position.z);

	}
	public void ShowAirSupportTutorial(){
		pressForAir.gameObject.SetActive (true);
		reloadBtn.gameObject.SetActive (false);
		dropBtn.gameObject.SetActive (false);

		// Saves the air button's position, then places the button 1.3 units above the air prompt.
		airStart = new Vector3 (airBtn.transform.position.x, airBtn.transform.position.y, airBtn.transform.position.z);

		airBtn.transform.position = pressForAir.transform.position;
		airBtn.transform.position = new Vector3(airBtn.transform.position.x, airBtn.transform.position.y + 1.3f, airBtn.transform.position.z);
		
	}
	public void HideShootTutorial(){
		hidShootTutorial = true;
		tapToShoot.SetActive (false);
	}
	public void HideButtons(){
		pauseBtn.gameObject.SetActive(false);
		reloadBtn.gameObject.SetActive (false);
		noShowReload = true;
		reloadWarning.gameObject.SetActive (false);
		dropBtn.gameObject.SetActive (false);
		airBtn.gameObject.SetActive (false);
	}
	/// <summary>
	/// Clears tutorials left showing from the last time the HUD was active, puts moved buttons back
	/// at their saved positions and resets the per-level flags.
	/// </summary>
	void OnEnable(){
		boxTutorial.SetActive (false);
		civilianTutorial.SetActive (false);
		barrelTutorial.SetActive (false);
		noShowReload = false;
		hidShootTutorial = false;
		if (pressToReload.gameObject.activeSelf) {
			pressToReload.gameObject.SetActive (false);
			reloadGlow.SetActive (false);
			reloadBtn.transform.position = reloadStart;
		}
		if (pressForGrenade.gameObject.activeSelf) {
			pressForGrenade.gameObject.SetActive (false);
			grenadeGlow.SetActive (false);
			dropBtn.transform.position = grenadeStart;
			dropAmountText.gameObject.SetActive (true);
			pauseBtn.gameObject.SetActive (true);
		}
		if (pressForAir.gameObject.activeSelf) {
			pressForAir.gameObject.SetActive (false);
			airBtn.transform.position = airStart;
		}

		repairScreen.SetActive (false);
		// -1 means no air support is selected, so the button is hidden.
		if (Settings.currentAirSupport == -1) {
			airBtn.gameObject.SetActive (false);
		} else {
			airBtn.gameObject.SetActive (true);
		}
		// -1 means no drop item is selected, shown as a count of 0.
		dropAmountText.text = Settings.currentDropItem == -1 ? "0" : "" + Settings.dropCount [Settings.currentDropItem];
		progress.Reset ();
	}

	public void ShowRepairScreen(){
		repairScreen.SetActive (true);
		
		pauseBtn.gameObject.SetActive (false);
		reloadBtn.gameObject.SetActive (false);
		reloadWarning.gameObject.SetActive(false);
		dropBtn.gameObject.SetActive (false);
		airBtn.gameObject.SetActive (false);
	}
	public void ReshowButtons(){
		pauseBtn.gameObject.SetActive(true);
		reloadBtn.gameObject.SetActive(true);
		dropBtn.gameObject.SetActive(true);
		if (Settings.currentAirSupport != -1) {
			airBtn.gameObject.SetActive (true);
		}
	}

	public void SetAirValue(float value){
		airCharge.SetValue (value);
		airValue = value;
		if (value >= 1) {
			airGlow.SetActive (true);
		} else {
			airGlow.SetActive (false);
		}
	}
	//PRESS BUTTONS
	void QuitClick(){
		// Game is told first; then the pause screen hides, the level clears and the menu returns
		// to the map.
		game.QuitClicked ();
		HidePauseScreen ();
		game.ClearLevel ();
		menu.ToMap (true);
		
	}
	void ResumeClick(){
		game.UnPause ();
	}
	void PauseClick(){
		game.TriggerPause ();
	
	}
	public void Reset(){
		reloadBar.SetActive (false);
		reloadWarning.SetActive (false);
	}

	public void ShowPauseScreen(){
		pauseScreen.SetActive (true);
	}
	public void HidePauseScreen(){
		pauseScreen.SetActive (false);
	}
	
	public void DropClick(){
		game.TriggerDrop ();
		// Only during the grenade tutorial: brings back the hidden buttons and tweens the drop
		// button to its saved spot over one second.
		if (pressForGrenade.gameObject.activeSelf) {
			pressForGrenade.gameObject.SetActive (false);
			reloadBtn.gameObject.SetActive(true);
			pauseBtn.gameObject.SetActive(true);

			grenadeGlow.SetActive(false);
			Hashtable tweenHash = new Hashtable();
			tweenHash.Add("x", grenadeStart.x);
			tweenHash.Add("y", grenadeStart.y);
			tweenHash.Add("z", grenadeStart.z);
			tweenHash.Add("time", 1);
			iTween.MoveTo(dropBtn.gameObject, tweenHash);
			dropAmountText.gameObject.SetActive (true);
			// The barrel tip shows once, the first time drop item 2 is used from the tutorial, and
			// hides after six seconds.
			if(Settings.currentDropItem == 2 && !Settings.completedBarrelTutorial){
				Settings.completedBarrelTutorial = true;
				barrelTutorial.SetActive(true);
				StartCoroutine(RemoveBarrelTut());
			}

		}
	}
	IEnumerator RemoveBarrelTut() {
		yield return new WaitForSeconds(6);
		barrelTutorial.SetActive(false);
	}
	public void AirClick(){
		// Clicks do nothing until the charge reaches 1, so the air tutorial closes only after air
		// support is triggered.
		if (airValue >= 1) {
			game.TriggerAirSupport();
			if (pressForAir.gameObject.activeSelf) {
				pressForAir.gameObject.SetActive (false);
				
				reloadBtn.gameObject.SetActive(true);
				pauseBtn.gameObject.SetActive(true);
				dropBtn.gameObject.SetActive(true);
				dropAmountText.gameObject.SetActive (true);
				Hashtable tweenHash = new Hashtable();
				tweenHash.Add("x", airStart.x);
				tweenHash.Add("y", airStart.y);
				tweenHash.Add("z", airStart.z);
				tweenHash.Add("time", 1);
				iTween.MoveTo(airBtn.gameObject, tweenHash);
			}
		}
	}
	
	void ReloadClick() {
		// Ignored while paused, and the reload prompt closes only if Game accepts the reload.
		if (!Game.IsPaused()) {
			if(game.StartReload ()){
				if(pressToReload.gameObject.activeSelf){
					Hashtable tweenHash = new Hashtable();
					tweenHash.Add("x", reloadStart.x);
					tweenHash.Add("y", reloadStart.y);
					tweenHash.Add("z", reloadStart.z);
					tweenHash.Add("time", 1);
					iTween.MoveTo(reloadBtn.gameObject, tweenHash);
					pressToReload.gameObject.SetActive(false);
					reloadGlow.SetActive(false);
				}

			}
		}

		
	}
	void Update () {
		// Each unpaused frame fills the blue bar by reloadTime/fullReloadTime; with 2 seconds in
		// total, after 0.5 seconds the scale is 0.25. Once time passes the full length, the bar
		// hides.
		if (reloadBar.activeSelf && !Game.IsPaused()) {
			reloadTime+=Time.deltaTime;
			if(reloadTime>fullReloadTime){
				reloadBar.SetActive(false);
			}else{
				float scale = reloadTime/fullReloadTime;
				reloadBlue.transform.localScale = new Vector3(scale,1,1);
			}

		}
	
	}
	public void SetReloadTime(float f){
		// Restarts the bar from empty; Update does the filling.
		fullReloadTime = f;
		reloadTime = 0;
		reloadBar.SetActive (true);

	}
	void CountToHeartBeat(){
		toNextBeat-=Time.deltaTime;
		// Plays the pulse once per second of frame time. The timer only advances while SetData
		// reports low health.
		if (toNextBeat <= 0) {
			toNextBeat = 1f;
			Debug.Log ("play heart beat");
			audioController.PlayClip(AudioController.ClipName.pulse);
		}
		
	}
	IEnumerator DelayTextShowing(GameObject text){
		yield return new WaitForSeconds (1);
		// Each delayed text appears, except the shoot prompt once HideShootTutorial has run.
		if (!hidShootTutorial || text != tapToShoot) {
			text.SetActive (true);
		}
	}
	public void SetData(int health,int ammo,int maxAmmo,int tutStage,float maxEnemies,float killedEnemies,bool showingUnlock){
		healthTxt.text = AVMathFunctions.NumberCoder(health," ");

		// At 1000 health or less the pulsing heart replaces the still one and the heartbeat timer
		// runs.
		if (health <= 1000) {
			heart.SetActive (false);
			heartPulse.SetActive (true);
			CountToHeartBeat ();
		} else {
			heart.SetActive (true);
			heartPulse.SetActive (false);
		}
		ammoTxt.text = ammo + "/" + maxAmmo;
		
		// Shows at zero ammo unless an unlock is showing or the repair screen is open.
		reloadWarning.SetActive (ammo == 0 && !showingUnlock && !repairScreen.activeSelf);
		dropAmountText.text = Settings.currentDropItem == -1 ? "0" : "" + Settings.dropCount [Settings.currentDropItem];


		// Killed over total enemies, so 15 of 60 gives a progress of 0.25.
		progress.SetProgress (killedEnemies / maxEnemies);

		// At tutorial stage 2 with no ammo, shows the reload prompt and moves the button 0.8 right
		// and 0.6 up from it. The activeSelf check keeps later calls from saving the moved
		// position.
		if(ammo == 0 && tutStage == 2 && !(pressToReload.gameObject.activeSelf) && !noShowReload) {
			pressToReload.gameObject.SetActive(true);

			reloadBtn.gameObject.SetActive(true);
			reloadGlow.SetActive(true);
			reloadStart = new Vector3(reloadBtn.transform.position.x, reloadBtn.transform.position.y, reloadBtn.transform.position.z);
			reloadBtn.transform.position= pressToReload.transform.position;
			reloadBtn.transform.position = new Vector3(reloadBtn.transform.position.x + 0.8f, reloadBtn.transform.position.y +0.6f, reloadBtn.transform.position.z);
			
		}

	}
}
