/*
 * Plays the "GunShot" animation plus the gun index, but only while layer 0 is in its Aim state.
 */
using UnityEngine;

public class GunAnimator : MonoBehaviour {
	public Animator animator;
	public void Start(){

	}
	public bool Shoot(int gun){
		if(animator.GetCurrentAnimatorStateInfo(0).IsName("Aim")){
			animator.Play("GunShot"+gun);
			return true;
		}
		return false;
	}
}
