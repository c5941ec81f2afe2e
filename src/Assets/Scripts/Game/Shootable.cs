/*
 * Base for targets that take damage, report health and completion, and are driven through
 * MyUpdate.
 */
using UnityEngine;

public abstract class Shootable : MonoBehaviour {
	public GameObject myCollider;
	public abstract void Shoot(float damage);
	public abstract float GetHealth();
	public abstract bool IsFinished();
	public abstract void MyUpdate();
	public abstract void UpdateOil();
}
