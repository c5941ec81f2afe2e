/*
 * Common base for the air-support units; its Start and Update are empty.
 */
using UnityEngine;

public class AirSupport : MonoBehaviour
{
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
}
