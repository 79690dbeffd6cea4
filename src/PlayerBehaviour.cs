using UnityEngine;
using System.Collections.Generic;

public class PlayerBehaviour : LivingEntity {
	public List<WeaponBase> weapons = new List<WeaponBase>();
	
	protected override void Start () {
		base.Start();
		// The game starts with the weapon saved in the menu.
		if(MenuWeapon.instance != null)
			weapons.Add(MenuWeapon.instance.InitialWeapon());
	}
}
