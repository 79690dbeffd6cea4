/*
 * Toggles WeaponBoxManager's chest UI as a Player-tagged collider enters or leaves this trigger.
 */
using UnityEngine;

public class WeaponBox : MonoBehaviour {
	void OnTriggerEnter(Collider other) {
		if(other.CompareTag("Player"))
			WeaponBoxManager.instance.ShowChestUI(true);
	}
	
	void OnTriggerExit(Collider other) {
		if(other.CompareTag("Player"))
			WeaponBoxManager.instance.ShowChestUI(false);
	}
}
