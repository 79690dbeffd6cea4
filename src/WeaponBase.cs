/*
 * Holds one weapon's stats as plain fields, set per gun in Scenes.Weapons.
 */
using UnityEngine;

public class WeaponBase : MonoBehaviour {
	public string weapon;
	public float damage;
	public float fireRate;
	public float range;
	public float recoil;
	public AmmoType ammoType;
	public int magazineSize;
	public int reloadBullets;
	public int totalBullets;
}
