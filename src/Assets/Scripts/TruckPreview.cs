/*
 * Each frame, shows the turret, armour and defender models that match the saved purchases.
 */
using UnityEngine;

public class TruckPreview : MonoBehaviour {

	public GameObject[] turrets;
	public GameObject[] armour;
	public GameObject defender1;
	public GameObject defender2;
	
	// Update is called once per frame
	void Update () {
		for(int i=0; i < turrets.Length; i++) {
			// Turret model i shows for turret index i+1, since index 0 is armour.
			turrets[i].SetActive(Settings.currentTurret-1 == i);
		}
		for(int i=0; i < armour.Length; i++) {
			armour[i].SetActive(Settings.turretLevel[0] == i);
		}
		
		defender1.SetActive(Settings.henchLevel[0] >= 0);
		defender2.SetActive(Settings.henchLevel[1] >= 0);
	}
}
