// The host's part: the two scenes the game names, built in code with the real components and the
// field values a scene would hold. Meshes, materials, sprites and clips are blank placeholders.
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Builders only create objects and set fields. Host.Build keeps Awake from running while building
/// is set, then awakes each active root tree, so every field here is in place before any Awake.
/// </summary>
public static class Scenes
{
	public const string Menu = "Menu";
	public const string Game = "Game_MainMap";

	// What the host keeps of the scene it built last, to deliver events and print.
	public static GameObject player, chestUI;
	public static Zombie zombie;
	public static Zombie_old oldZombie;
	public static GameObject[] pickups;

	/// <summary>
	/// Must run before the first LoadScene, because Host.LoadNow indexes scenes by name and an
	/// unregistered name throws KeyNotFoundException.
	/// </summary>
	public static void Register()
	{
		Host.RegisterScene(Menu, BuildMenu);
		Host.RegisterScene(Game, BuildGame);
	}

	/// <summary>
	/// A null parent leaves the object at the root, where Host.Build's AwakeTree reaches it.
	/// </summary>
	static GameObject Make(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// AwakeTree skips inactive objects, so hidden prefabs and closed panels are not awoken when
	/// the scene is built.
	/// </summary>
	static GameObject Hidden(string name, Transform parent = null)
	{
		GameObject go = Make(name, parent);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// A loose marker transform, turned only about the vertical axis, used as a camera or display
	/// pose.
	/// </summary>
	static Transform Pose(string name, Vector3 position, float yaw)
	{
		Transform t = Make(name).transform;
		t.position = position;
		t.rotation = Quaternion.Euler(0, yaw, 0);
		return t;
	}

	/// <summary>
	/// The child Text carries the name as the label that Program reads back through
	/// GetComponentInChildren&lt;Text&gt;.
	/// </summary>
	static Button MakeButton(string name, Transform parent = null)
	{
		Button b = Add<Button>(name, parent);
		Add<Text>("Text", b.transform).text = name;
		Add<Image>("Image", b.transform);
		return b;
	}

	/// <summary>
	/// Both scenes build these. The Text names Coins, RankName, RankNumber and Score are the ones
	/// Program.Text looks up, and CoinManager is returned so BuildGame can give it pickup prefabs.
	/// </summary>
	static CoinManager Managers()
	{
		CoinManager coins = Add<CoinManager>("CoinManager");
		coins.coinUI = Add<Text>("Coins");
		coins.savingUI = Add<Text>("Savings");
		RankManager rank = Add<RankManager>("RankManager");
		// Linear from 0.02 at 0 to 1 at 1, so halfway gives 0.51; eleven rank names follow.
		rank.expCurve = AnimationCurve.Linear(0, 0.02f, 1, 1);
		rank.rankNames = new string[] { "Recruit", "Private", "Corporal", "Sergeant", "Lieutenant", "Captain", "Major", "Colonel", "Brigadier", "General", "Marshal" };
		rank.rankText = Add<Text>("RankName");
		rank.rankNumber = Add<Text>("RankNumber");
		rank.rankSlider = Add<Slider>("RankSlider");
		rank.scoreText = Add<Text>("Score");
		return coins;
	}

	/// <summary>Three guns; the rifle is locked until rank 2.</summary>
	static MenuWeapon Weapons(GameObject character)
	{
		MenuWeapon menu = character.AddComponent<MenuWeapon>();
		string[] names = { "Pistol", "Shotgun", "Rifle" };
		int[] costs = { 0, 60, 150 };
		menu.weaponsArray = new MenuWeapon.WeaponStruct[3];
		// Stats grow with the index. The pistol gets damage 20, fire rate 0.5, range 30, magazine
		// 8 and 40 bullets; the rifle gets damage 80, fire rate 0.2, range 90, magazine 28 and 120
		// bullets.
		for(int i = 0; i < 3; i++) {
			WeaponBase w = Add<WeaponBase>(names[i]);
			w.weapon = names[i];
			w.damage = 20 + 30 * i;
			w.fireRate = 0.5f - 0.15f * i;
			w.range = 30 + 30 * i;
			w.recoil = 1 + i;
			w.ammoType = (AmmoType) i;
			w.magazineSize = 8 + 10 * i;
			w.reloadBullets = 2;
			w.totalBullets = 40 + 40 * i;
			// Integer division makes unlockLevel 0, 0 and 2 for i = 0, 1, 2; holdStyle takes the
			// enum value at the same index.
			menu.weaponsArray[i] = new MenuWeapon.WeaponStruct {
				name = names[i], weaponBase = w, holdStyle = (MenuWeapon.HoldStyle) i, cost = costs[i], unlockLevel = i / 2 * 2,
				meshInspector = Hidden(names[i] + " Display").transform,
				meshInHand = Hidden(names[i] + " In Hand").transform,
				button = MakeButton(names[i] + " Button")
			};
		}
		return menu;
	}

	static void BuildMenu()
	{
		// Tagged MainCamera because Camera.main finds its camera by that tag.
		Make("Main Camera").AddComponent<Camera>().gameObject.tag = "MainCamera";
		Managers();

		MenuManager menus = Add<MenuManager>("MenuManager");
		menus.smoothDamp = AnimationCurve.Linear(0, 0, 1, 1);
		string[] names = { "main", "character", "weapons" };
		menus.namedMenu = new MenuManager.NamedMenu[3];
		// Only the main panel starts active. The poses sit at x = 0, 4, 8 with yaw 0, 20, 40
		// degrees, and the camera starts on the main pose.
		for(int i = 0; i < 3; i++)
			menus.namedMenu[i] = new MenuManager.NamedMenu { name = names[i], menuRect = i == 0 ? Make(names[i] + " panel") : Hidden(names[i] + " panel"), camTransf = Pose(names[i] + " pose", new Vector3(4 * i, 1.6f, -5), 20 * i) };
		Camera.main.transform.position = menus.namedMenu[0].camTransf.position;

		GameObject character = Make("Character");
		MenuCharacter look = character.AddComponent<MenuCharacter>();
		look.animator = character.AddComponent<Animator>();
		look.bodyRenderer = Add<SkinnedMeshRenderer>("Body", character.transform);
		look.headRenderer = Add<SkinnedMeshRenderer>("Head", character.transform);
		look.backpackRenderer = Add<SkinnedMeshRenderer>("Backpack", character.transform);
		look.pocketsRenderer = Add<SkinnedMeshRenderer>("Pockets", character.transform);
		look.factionsModels = new MenuCharacter.FactionModel[5];
		// One model for each of Faction's values 0 to 4, named after the value, so a printed mesh
		// name shows which faction's model was applied.
		for(int f = 0; f < 5; f++) {
			string n = ((Faction) f).ToString();
			look.factionsModels[f] = new MenuCharacter.FactionModel {
				factionName = n, bodyMesh = new Mesh { name = n + " body" }, noCapMesh = new Mesh { name = n + " head" },
				helmetMesh = new Mesh { name = n + " helmet" }, hatMesh = new Mesh { name = n + " hat" },
				backpackMesh = new Mesh { name = n + " backpack" }, pocketsMesh = new Mesh { name = n + " pockets" },
				mimeticA = new Material(null) { name = n + " A" }, mimeticB = new Material(null) { name = n + " B" }
			};
		}

		MenuWeapon shop = Weapons(character);
		shop.ammoSprite = new Sprite[5];
		for(int i = 0; i < 5; i++)
			shop.ammoSprite[i] = new Sprite { name = ((AmmoType) i).ToString() };
		shop.misteryGun = Hidden("Mystery Gun").transform;
		shop.misterySprite = new Sprite { name = "mystery" };
		shop.weaponName = Add<Text>("WeaponName");
		shop.damage = Add<Slider>("Damage");
		shop.firerate = Add<Slider>("Firerate");
		shop.range = Add<Slider>("Range");
		shop.stability = Add<Slider>("Stability");
		shop.ammoType = Add<Image>("AmmoType");
		shop.ammoText = Add<Text>("AmmoText");
		shop.clipSize = Add<Text>("ClipSize");
		shop.ammoSize = Add<Text>("AmmoSize");
		shop.buyEquipGun = MakeButton("BuyEquipGun");
		shop.buyAmmo = MakeButton("BuyAmmo");

		MenuTransition gun = Add<MenuTransition>("Gun On Show");
		gun.smoothDamp = AnimationCurve.Linear(0, 0, 1, 1);
		gun.weaponInspection = Pose("Inspection", new Vector3(0, 1.5f, -3), 90);
		gun.weaponInhand = Pose("In Hand", new Vector3(0.3f, 1.2f, 0.2f), 0);
		Add<MenuActions>("MenuActions");
	}

	/// <summary>
	/// The prefab is kept inactive; AudioClip.Create with 4410 samples at 44100 Hz gives 0.1 s
	/// clips.
	/// </summary>
	static GameObject Pickup(string name, Coin.PickupType type)
	{
		GameObject go = Hidden(name);
		go.AddComponent<AudioSource>();
		Coin c = go.AddComponent<Coin>();
		c.pickupType = type;
		c.rotationSpeed = 90;
		c.amplitude = 0.25f;
		c.oscillSpeed = 2;
		c.baseHeight = 0.5f;
		c.pickupDistance = 1;
		c.dropAudio = AudioClip.Create(name + " drop", 4410, 1, 44100, false);
		c.pickUpAudio = AudioClip.Create(name + " pick", 4410, 1, 44100, false);
		Add<Renderer>("Mesh", go.transform);
		return go;
	}

	/// <summary>
	/// Puts the agent, animator, sound, two colliders and two renderers on a zombie. The colliders
	/// and renderers come back through out parameters, so callers can store them straight into the
	/// zombie's fields.
	/// </summary>
	static void ZombieBody(GameObject go, out Collider body, out Collider head, out SkinnedMeshRenderer bodyMesh, out SkinnedMeshRenderer headMesh)
	{
		go.AddComponent<NavMeshAgent>();
		go.AddComponent<Animator>();
		// 3 × 44100 samples at 44100 Hz make a 3 s groan.
		go.AddComponent<AudioSource>().clip = AudioClip.Create("groan", 3 * 44100, 1, 44100, false);
		body = go.AddComponent<CapsuleCollider>();
		head = go.AddComponent<CapsuleCollider>();
		bodyMesh = go.AddComponent<SkinnedMeshRenderer>();
		headMesh = Add<SkinnedMeshRenderer>("Head", go.transform);
	}

	static void BuildGame()
	{
		player = Make("Player");
		// WeaponBox.CompareTag reacts only to this tag.
		player.tag = "Player";
		player.AddComponent<PlayerBehaviour>().startingHealth = 100;
		player.AddComponent<CapsuleCollider>();
		player.AddComponent<Controller>();
		InputDrag touch = Add<InputDrag>("Touch Area");
		RectTransform rect = Make("Shoot Button").AddComponent<RectTransform>();
		// Placed at (1700, 200), 200 × 200 in size, away from where Program's drag starts.
		rect.position = new Vector3(1700, 200, 0);
		rect.sizeDelta = new Vector2(200, 200);
		touch.shootingButton = rect;

		// PlayerBehaviour.Start takes its weapon from MenuWeapon.instance and adds none when that
		// is null; this is the game scene's only MenuWeapon.
		Weapons(Make("Weapons")).inMenu = false;
		CoinManager coins = Managers();

		EffectManager effects = Add<EffectManager>("EffectManager");
		effects.hitConcrete = Hidden("Hit Concrete");
		effects.hitDirt = Hidden("Hit Dirt");
		effects.hitMetal = Hidden("Hit Metal");
		effects.hitSand = Hidden("Hit Sand");
		effects.hitSoftbody = Hidden("Hit Softbody");
		effects.hitWood = Hidden("Hit Wood");
		effects.hitBlood = Hidden("Blood");
		effects.bloodMeat = Hidden("Blood Meat");

		WeaponBoxManager boxes = Add<WeaponBoxManager>("WeaponBoxManager");
		// Three chest spots, 20 to 25 units from the origin.
		boxes.boxLocations = new Transform[] { Pose("Box A", new Vector3(20, 0, 20), 0), Pose("Box B", new Vector3(-20, 0, 20), 90), Pose("Box C", new Vector3(0, 0, -25), 180) };
		boxes.boxPrefab = Hidden("Weapon Box").AddComponent<WeaponBox>();
		chestUI = Hidden("Chest UI");
		boxes.chestUI = chestUI.AddComponent<RectTransform>();

		MapGenerator map = Add<MapGenerator>("Map");
		map.size = new Point2(3, 3);
		map.roomPercent = 0.25f;
		map.gameObject.AddComponent<Renderer>().material = new Material(null);
		// Pairs of a piece name and four hex digits. Utils.Hex2Bin turns each digit into four
		// bits, so "0776" gives 0000, 0111, 0111, 0110.
		string[] pieces = { "Dead End", "0666", "Corridor", "6666", "Corner", "0776", "Junction", "6776", "Crossing", "6FF6" };
		map.namedPieces = new MapGenerator.NamedPiece[pieces.Length / 2];
		// i steps by 2 over the pairs and i / 2 is the piece index, giving five pieces.
		for(int i = 0; i < pieces.Length; i += 2)
			map.namedPieces[i / 2] = new MapGenerator.NamedPiece { gameObject = Hidden(pieces[i]), hexCode = pieces[i + 1] };

		GameObject z = Make("Zombie");
		z.transform.position = new Vector3(0, 0, 8);
		z.transform.rotation = Quaternion.Euler(0, 180, 0);
		zombie = z.AddComponent<Zombie>();
		ZombieBody(z, out zombie.bodyCollider, out zombie.headCollider, out zombie.bodyRenderer, out zombie.headRenderer);
		zombie.walkSpeedCurve = AnimationCurve.Linear(0, 0.5f, 1, 1.5f);
		zombie.runSpeedCurve = AnimationCurve.Linear(0, 2, 1, 4);
		zombie.SetCharacteristics(1, 0.2f, 1, 0.5f, 0.5f, 1);

		GameObject o = Make("Old Zombie");
		o.transform.position = new Vector3(0, 0, -8);
		oldZombie = o.AddComponent<Zombie_old>();
		ZombieBody(o, out oldZombie.bodyCollider, out oldZombie.headCollider, out oldZombie.bodyRenderer, out oldZombie.headRenderer);
		// The head object is the one holding the head renderer made by ZombieBody.
		oldZombie.head = oldZombie.headRenderer.gameObject;
		oldZombie.calmSpeedProbability = AnimationCurve.Linear(0, 0.5f, 1, 1.5f);
		oldZombie.aggressiveSpeedProbability = AnimationCurve.Linear(0, 2, 1, 4);
		oldZombie.startingHealth = 100;

		coins.coinPrefab = Pickup("Coin", Coin.PickupType.Coin);
		coins.ammoPrefab = Pickup("Ammo", Coin.PickupType.Ammo);
		coins.healthPrefab = Pickup("Health", Coin.PickupType.Health);
		pickups = new GameObject[3];
		// Copies of the inactive prefabs are placed at x = -30, 10 units apart along z, away from
		// the origin; Program moves the player onto each in turn.
		pickups[0] = Object.Instantiate(coins.coinPrefab, new Vector3(-30, 0, 0), Quaternion.identity);
		pickups[1] = Object.Instantiate(coins.ammoPrefab, new Vector3(-30, 0, 10), Quaternion.identity);
		pickups[2] = Object.Instantiate(coins.healthPrefab, new Vector3(-30, 0, 20), Quaternion.identity);
	}
}
