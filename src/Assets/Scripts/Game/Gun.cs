/*
 * Handles the player's weapon for the gun index in Settings.currentGun: its sprite, muzzle flash,
 * rest position, firing and reloading. OnEnable sets startPos, which Reload and RepositionGun then
 * use. Shoot fires only when no reload is running and GunAnimator accepts the shot. Reload tweens
 * the gun away while RepositionGun counts unpaused time, then brings the gun back and clears the
 * reloading flag.
 */
using UnityEngine;
using System.Collections;


public class Gun : MonoBehaviour {

	public GunAnimator gunAnimator;
	public GameObject gunAnim;
	public tk2dSprite gunSprite;
	Vector3 startPos;
	bool reloading=false;
	public tk2dSprite flash;
	public AudioController  audioController;
	/// <summary>
	/// One local rest position for each gun index from 0 to 7, read by OnEnable for the current
	/// gun.
	/// </summary>
	Vector2[] offsets = { new Vector2(0.7735f,0.6984f),
	new Vector2(1.0461f,0.4483f),
	new Vector2(0.60181f,0.81114f),
	new Vector2(-1.0339f,0.89207f),
	new Vector2(0.7326f,0.78497f),
	new Vector2(-1.24288f,0.94197f),
	new Vector2(-0.61489f,0.79806f),
	new Vector2(0.39248f,0.70648f)};
	float alpha =1f;
	/// <summary>
	/// Hides the flash and restores its full alpha, so the next BangFlash starts visible, and
	/// clears reloading so Shoot works again.
	/// </summary>
	public void Reset(){
		StopCoroutine(RepositionGun());
		flash.gameObject.SetActive(false);
		Color c = flash.color;
		c.a =1;
		flash.color = c;
		reloading = false;


	}
	void OnEnable(){
		// The flash is placed relative to this object, then moved under gunAnim at the end so it
		// follows the gun's motion; Unity keeps its world position when reparenting.
		flash.transform.parent = transform;


		switch(Settings.currentGun){
		case 0:
		case 1:
		case 2:
		case 3:
			flash.transform.localPosition = new Vector3(0.430683f,-0.517382f,1);
			flash.SetSprite("bang1");
			break;
		case 4:
		case 5:
		case 6:
			flash.transform.localPosition = new Vector3(0.4821857f,-0.7307512f,1);
			flash.SetSprite("bang2");
			break;
		case 7:
			flash.transform.localPosition = new Vector3(0.5040874f,-0.2788171f,1);
			flash.SetSprite("bang3");
			break;
		}
		// Gun index 0 gives sprite "gun01" and index 7 gives "gun08".
		gunSprite.SetSprite("gun0" + (Settings.currentGun + 1));

		// Only x and y come from the offsets table; gunAnim keeps its own z.
		startPos= new Vector3(offsets[Settings.currentGun].x, offsets[Settings.currentGun].y, gunAnim.transform.localPosition.z);

		gunAnim.transform.localPosition =startPos;
		flash.transform.parent = gunAnim.transform;

	}
	void PlayShotSound(){
		// Clips do not follow the gun index: gun 0 plays gun2, gun 1 plays gun1, gun 2 plays gun4
		// and gun 3 plays gun3.
		if(Settings.currentGun == 1){
			audioController.PlayClip(AudioController.ClipName.gun1);
		}else if(Settings.currentGun == 0){

			audioController.PlayClip(AudioController.ClipName.gun2);
		}else if(Settings.currentGun == 3){
			audioController.PlayClip(AudioController.ClipName.gun3);
		}else if(Settings.currentGun == 2){
			audioController.PlayClip(AudioController.ClipName.gun4);

		}else  if(Settings.currentGun == 4){
			audioController.PlayClip(AudioController.ClipName.gun5);
		}else if(Settings.currentGun == 5){
			audioController.PlayClip(AudioController.ClipName.gun6);
		}else if(Settings.currentGun == 6){
			audioController.PlayClip(AudioController.ClipName.gun7);
		}else if(Settings.currentGun == 7){
			audioController.PlayClip(AudioController.ClipName.gun8);
		}
	}
	/// <summary>
	/// Returns true only when a shot was actually played, and false while reloading or when the
	/// animator is not in its aim state.
	/// </summary>
	public bool Shoot(){
		if (!reloading) {
			if (gunAnimator.Shoot (Settings.currentGun)) {
				StartCoroutine (BangFlash ());
				PlayShotSound ();
				return true;
			}
			return false;
		} else {
			return false;
		}

	}

	void Update(){
	
	
	}

	public float GetReloadTime(){
		// The table value for the gun's current level is divided by 2000, so a stored 3000 gives
		// 1.5 seconds.
		return Settings.gunReload [Settings.currentGun] [Settings.gunLevel [Settings.currentGun]] / 2000f;

	}
	IEnumerator BangFlash(){
		alpha = 1f;
		flash.gameObject.SetActive (true);
		Color c = flash.color;
		c.a = alpha;
		flash.color = c;
		// Alpha drops by 4 per second, so the flash fades in about a quarter second; the clamp
		// makes the last colour fully transparent.
		while (alpha > 0) {
			yield return new WaitForEndOfFrame ();
			alpha -= Time.deltaTime * 4;
			if (alpha < 0f) {
				alpha = 0f;
			}
			c.a = alpha;
			flash.color = c;
		}
		flash.gameObject.SetActive (false);
	}
	public bool IsReloading(){
		return reloading;
	}
	public void Reload(){
		reloading = true;
		Hashtable tweenHash = new Hashtable();
		tweenHash.Add("x", startPos.x+1);
		// Sends the gun 1 unit right and 5 units down from its rest position over the reload time.
		tweenHash.Add("y", startPos.y-5);
		
		tweenHash.Add("time", GetReloadTime());
		tweenHash.Add("islocal", true);
		iTween.MoveTo(gunAnim, tweenHash);
		StartCoroutine (  RepositionGun ());

	}

	IEnumerator RepositionGun(){
		float time = 0;
		// Paused frames add no time, and GetReloadTime is read again on every frame.
		while (time < GetReloadTime()) {
			yield return new WaitForEndOfFrame ();
			if (!Game.IsPaused ()) {
				time += Time.deltaTime;
			}
		}
		Hashtable tweenHash = new Hashtable();

		tweenHash.Add("x", startPos.x);
		tweenHash.Add("y", startPos.y);
		tweenHash.Add("time", 1);
		tweenHash.Add("islocal", true);
		iTween.MoveTo(gunAnim, tweenHash);
		// The flag clears as the one-second return tween starts, so Shoot can fire while the gun
		// is still moving back.
		reloading = false;



	}
}
