// The start: plays the host's part on the engine stand-in. It loads the menu, steps frames and
// delivers what Unity would (button clicks, keys, touches, animation events, triggers, messages),
// and prints what happens.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Steps fixed 1/30 s frames until the float sum reaches seconds; the sum can land just under a
	/// boundary, so Frames(0.1f) may give three or four steps.
	/// </summary>
	static void Frames(float seconds)
	{
		for(float t = 0; t < seconds; t += 1 / 30f)
			Host.Step(1 / 30f);
	}

	/// <summary>
	/// Gives the text of the first Text object found with that name, otherwise null, which string
	/// concatenation in Say prints as nothing.
	/// </summary>
	static string Text(string name)
	{
		foreach(Text t in UnityEngine.Object.FindObjectsOfType<Text>())
			if(t.name == name)
				return t.text;
		return null;
	}

	static void Say(string what) { Console.WriteLine("> " + what); }

	public static void Main()
	{
		// A fixed seed makes every UnityEngine.Random draw, and so the printed run, repeat from
		// one run to the next.
		UnityEngine.Random.InitState(7);
		Scenes.Register();
		SceneManager.LoadScene(Scenes.Menu);
		Frames(0.1f);
		Say("menu: coins " + Text("Coins") + ", rank " + Text("RankName") + " " + Text("RankNumber") + ", " + Text("Score"));

		MenuManager menus = UnityEngine.Object.FindObjectOfType<MenuManager>();
		menus.SwitchToMenu("character");
		// Each menu switch is followed by 1.1 s of frames, so whatever the switch does over time
		// has run before the result is printed.
		Frames(1.1f);
		Say("character menu shown, camera at " + Camera.main.transform.position);
		MenuCharacter look = UnityEngine.Object.FindObjectOfType<MenuCharacter>();
		look.SetFaction((int) Faction.RUS);
		look.SetHelmet();
		look.SetMimetic(1);
		look.SetBackpack();
		Say("look saved: faction " + (Faction) PlayerPrefs.GetInt("faction") + ", headgear " + (MenuCharacter.Headgear) PlayerPrefs.GetInt("headgear")
			+ ", mimetic " + (MenuCharacter.Mimetic) PlayerPrefs.GetInt("mimetic") + ", backpack " + PlayerPrefs.GetInt("backpack") + "; head mesh " + look.headRenderer.sharedMesh.name);

		menus.SwitchToMenu("weapons");
		Frames(1.1f);
		MenuWeapon shop = MenuWeapon.instance;
		shop.SetActiveWeapon("Rifle");
		// Index 2 is the rifle, since Scenes.Weapons orders Pistol, Shotgun, Rifle and gives only
		// the rifle an unlock level of 2.
		Say("rifle: " + Text("WeaponName") + ", button '" + shop.weaponsArray[2].button.GetComponentInChildren<Text>().text + "'");
		shop.SetActiveWeapon("Shotgun");
		Say("shotgun: " + Text("WeaponName") + ", damage slider " + shop.damage.value + ", '" + shop.buyEquipGun.GetComponentInChildren<Text>().text + "'");
		Say("coins before the purchase: " + Text("Coins"));
		// BuyEquipGun is called twice: the prints after the first read the coins and button label,
		// and those after the second read the saved heldWeapon and the animator's HoldStyle.
		shop.BuyEquipGun();
		Say("coins after the purchase: " + Text("Coins") + ", button '" + shop.buyEquipGun.GetComponentInChildren<Text>().text + "'");
		shop.BuyEquipGun();
		Say("equipped: held weapon " + PlayerPrefs.GetInt("heldWeapon") + ", hold style " + look.animator.GetInteger("HoldStyle"));
		UnityEngine.Object.FindObjectOfType<MenuTransition>().ChangeToWeaponInspection();
		Frames(1.1f);
		Say("gun on show at " + UnityEngine.Object.FindObjectOfType<MenuTransition>().transform.position);

		// A scene load asked for inside a frame waits in Host.pendingScene until that Step ends,
		// so a tenth of a second of frames covers the change of scene.
		UnityEngine.Object.FindObjectOfType<MenuActions>().Play();
		Frames(0.1f);
		Say("scene loaded: " + Scenes.Game + ", menu gone: " + (menus == null));
		Scenes.oldZombie.SetCharacteristics(2, 5, 100);
		PlayerBehaviour player = Scenes.player.GetComponent<PlayerBehaviour>();
		int spawned = 0;
		// Counts every Transform named after a piece plus "(Clone)", the suffix Instantiate gives
		// copies, so it totals the spawned pieces of all kinds.
		foreach(MapGenerator.NamedPiece piece in UnityEngine.Object.FindObjectOfType<MapGenerator>().namedPieces)
			foreach(Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
				if(t.name == piece.gameObject.name + "(Clone)")
					spawned++;
		Say("map: " + spawned + " pieces spawned; player's weapon: " + player.weapons[0].weapon);
		// GetKeyDown is true only until the Step ends, because Input.EndFrame clears it, so one
		// frame sees the G press while the key stays held until Release.
		Input.Press(KeyCode.G);
		Frames(0.1f);
		Input.Release(KeyCode.G);
		Texture2D map = (Texture2D) UnityEngine.Object.FindObjectOfType<MapGenerator>().GetComponent<Renderer>().material.mainTexture;
		Say("G: new map on the quad, " + map.width + "x" + map.height + " " + map.filterMode);

		WeaponBox box = UnityEngine.Object.FindObjectOfType<WeaponBox>();
		Say("chest at " + box.transform.position);
		Scenes.player.transform.position = box.transform.position;
		// With no physics engine, the host puts the player on the chest and delivers the trigger
		// messages itself; WeaponBox reacts only because BuildGame tagged the player "Player".
		box.gameObject.SendMessage("OnTriggerEnter", Scenes.player.GetComponent<Collider>());
		Say("player at the chest, chest UI shown: " + Scenes.chestUI.activeSelf);
		box.gameObject.SendMessage("OnTriggerExit", Scenes.player.GetComponent<Collider>());
		Scenes.player.transform.position = Vector3.zero;
		UnityEngine.Object.FindObjectOfType<WeaponBoxManager>().gameObject.SendMessage("OnNewWave", 2);
		Frames(0.1f);
		Say("new wave: chest now at " + UnityEngine.Object.FindObjectOfType<WeaponBox>().transform.position);

		InputDrag touch = UnityEngine.Object.FindObjectOfType<InputDrag>();
		// The drag starts at (400, 300), far from the shooting button placed at (1700, 200), and
		// moves 40 px right per frame to (600, 300). A Step follows each move so Controller.Update
		// can turn the view.
		touch.OnPointerDown(new PointerEventData { position = new Vector2(400, 300) });
		for(int i = 1; i <= 5; i++) {
			touch.OnDrag(new PointerEventData { position = new Vector2(400 + 40 * i, 300) });
			Host.Step(1 / 30f);
		}
		touch.OnPointerUp(new PointerEventData { position = new Vector2(600, 300) });
		Say("dragged: view turned to " + Scenes.player.transform.forward);

		Animator zombieAnim = Scenes.zombie.GetComponent<Animator>();
		Animator oldAnim = Scenes.oldZombie.GetComponent<Animator>();
		string last = "";
		bool pickupsTaken = false;
		// Runs at most 900 frames, which is 30 s at 30 per second, and ends early once the player
		// is dead.
		for(int frame = 0; frame < 30 * 30 && !player.dead; frame++) {
			Host.Step(1 / 30f);
			// Every 15 frames (half a second), the attack animation events are delivered by hand
			// while the zombie is in range; the old zombie's turns are offset by 5 frames.
			if(frame % 15 == 0 && zombieAnim.GetBool("PlayerInRange")) {
				Scenes.zombie.gameObject.SendMessage("AttackMiddle");
				Scenes.zombie.gameObject.SendMessage("AttackExit");
			}
			if(frame % 15 == 5 && oldAnim.GetBool("PlayerInRange")) {
				Scenes.oldZombie.MiddleAttack();
				Scenes.oldZombie.EndAttack();
			}
			string now = string.Format("zombie {0} at {1}, old zombie {2} at {3}, player health {4:F0}%",
				zombieAnim.GetBool("PlayerInRange") ? "attacking" : zombieAnim.GetBool("PlayerSpotted") ? "chasing" : "calm", Scenes.zombie.transform.position,
				oldAnim.GetBool("PlayerInRange") ? "attacking" : oldAnim.GetBool("PlayerSpotted") ? "chasing" : "calm", Scenes.oldZombie.transform.position, player.healthPercent * 100);
			// Only the first 20 characters are compared: the zombie's state word and the start of
			// its position ("zombie attacking at " is exactly 20). A line prints when they change,
			// or once a second.
			if(now.Substring(0, 20) != last || frame % 30 == 0)
				Say(string.Format("t={0:F1}s ", Time.time) + now);
			last = now.Substring(0, 20);
			// Once health is at or below half, the player is put on each pickup for one frame and
			// then back at the origin; pickupsTaken keeps this to a single pass.
			if(player.healthPercent <= 0.5f && !pickupsTaken) {
				pickupsTaken = true;
				foreach(GameObject pickup in Scenes.pickups) {
					Scenes.player.transform.position = pickup.transform.position;
					Host.Step(1 / 30f);
					Say(pickup.name + " taken: coins " + Text("Coins") + ", " + player.weapons[0].weapon + " reload bullets " + player.weapons[0].reloadBullets + ", health " + player.healthPercent * 100 + "%");
				}
				Scenes.player.transform.position = Vector3.zero;
			}
		}
		Frames(0.5f);
		Say("player dead: " + player.dead + "; zombie calm: " + !zombieAnim.GetBool("PlayerSpotted") + ", old zombie attacking: " + oldAnim.GetBool("PlayerInRange"));

		// A hit 1.7 units above the zombie's feet, tagged "head", with damage 500.
		Scenes.zombie.TakeHit(500, Scenes.zombie.transform.position + Vector3.up * 1.7f, Vector3.forward, "head");
		Say("zombie shot in the head: dead " + Scenes.zombie.dead + ", head shown " + Scenes.zombie.headRenderer.gameObject.activeSelf + ", " + Text("Score"));
		// 35 s of frames give time for any destruction scheduled through Host.ScheduleDestroy to
		// fall due.
		Frames(35);
		Say("35 s later the zombie has sunk and is gone: " + (Scenes.zombie == null));
	}
}
