/*
 * Base for turrets; each one does its work in its own MyUpdate.
 */
using UnityEngine;

public abstract class Turret : MonoBehaviour {

	public abstract void MyUpdate();
}
