/*
 * Runs the menu weapon shop: it shows a weapon with its stats, buys it with coins, equips it and
 * keeps the bought and held weapons in PlayerPrefs. In the menu, Start builds the lookup, loads,
 * marks locked buttons, then shows and equips the held weapon. The dictionary must come first,
 * because loading and lookup by index use it. BuyEquipGun buys the weapon on display, or equips it
 * if it is already owned.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MenuWeapon : MonoBehaviour {
	public static MenuWeapon instance;
	
	public bool inMenu = true;
	
	public WeaponStruct[] weaponsArray;
	/// <summary>
	/// Holds the same WeaponStruct objects as weaponsArray, because WeaponStruct is a class, so
	/// bought flags set through either one show in both.
	/// </summary>
	private Dictionary<string, WeaponStruct> weaponsDictionary;
	
	/// <summary>
	/// Bitmask in which bit i is set when the weapon with index i is bought.
	/// </summary>
	private int boughtGuns;
	private int heldWeapon;
	
	private Transform currentWeaponDisplayed;
	private Transform currentWeaponInHand;
	private WeaponStruct currentWeapon;
	
	public Sprite[] ammoSprite;
	public Transform misteryGun;
	public Sprite misterySprite;
	
	public Text weaponName;
	public Slider damage;
	public Slider firerate;
	public Slider range;
	public Slider stability;
	public Image ammoType;
	public Text ammoText;
	public Text clipSize;
	public Text ammoSize;
	
	public Button buyEquipGun;
	public Button buyAmmo;
	
	private float maxDamage = 100;
	private float maxFirerate = 10;
	private float maxRange = 100;
	private float maxStability = 5; // or atleast in values I'm using
	
	void Awake () {
		instance = this;
	}
	
	void Start () {
		if(inMenu) {
			InitDictionary();
			Load();
			SetupButtons();
			SetActiveWeapon(WeaponByIndex(heldWeapon));
			EquipWeapon(WeaponByIndex(heldWeapon));
		}
	}
	
	void Update () {
		
	}
	
	private void InitDictionary() {
		weaponsDictionary = new Dictionary<string, WeaponStruct>();
		int i = 0;
		foreach(WeaponStruct w in weaponsArray) {
			weaponsDictionary.Add(w.name, w);
			// index is the array position, which InitialWeapon relies on when it indexes
			// weaponsArray.
			w.index = i++;
		}
	}
	
	private void SetupButtons() {
		foreach(WeaponStruct w in weaponsArray) {
			// Buttons of unlocked weapons keep their scene setup.
			if(Unlocked(w)) continue;
			w.button.GetComponentInChildren<Text>().text = "Level " + w.unlockLevel.ToString() + " to unlock";
			w.button.transform.Find("Image").GetComponent<Image>().sprite = misterySprite;
		}
	}
	
	public void SetActiveWeapon(string weapon) {
		// Unknown names are logged and ignored, and the panel stays unchanged.
		if(!weaponsDictionary.ContainsKey(weapon)) {
			Debug.LogError("invalid input weapon string: " + weapon);
			return;
		}
		WeaponStruct w = weaponsDictionary[weapon];
		SetActiveWeapon(w);
	}
	
	private void SetActiveWeapon(WeaponStruct w) {
		currentWeapon = w;
		
		if(!Unlocked(w)) {
			SetRotatingGun(misteryGun);
			SetMisteryUI();
			buyEquipGun.gameObject.SetActive(false);
			buyAmmo.gameObject.SetActive(false);
		}
		else {
			SetRotatingGun(w.meshInspector);
			SetUI(w);
			buyEquipGun.gameObject.SetActive(true);
			if(w.bought) {
				buyEquipGun.GetComponentInChildren<Text>().text = "Equip Gun";
				buyEquipGun.interactable = true;
				buyAmmo.gameObject.SetActive(true);
			}
			else {
				buyEquipGun.GetComponentInChildren<Text>().text = "Buy Gun    " + w.cost.ToString() + "•";
				buyEquipGun.interactable = CanAfford(w);
				buyAmmo.gameObject.SetActive(false);
			}
		}
	}
	
	private void SetRotatingGun(Transform t) {
		if(currentWeaponDisplayed != null)
			currentWeaponDisplayed.gameObject.SetActive(false);
		
		currentWeaponDisplayed = t;
		currentWeaponDisplayed.gameObject.SetActive(true);
	}
	
	private void SetUI(WeaponStruct w) {
		weaponName.text = w.weaponBase.weapon;
		damage.value = DamageToSlider(w.weaponBase.damage);
		// Fire rate and recoil are shown inverted, so larger values give shorter bars. For
		// example, recoil 0.5 gives 1/0.5 = 2, then 2/5 = 0.4.
		firerate.value = FirerateToSlider(1/w.weaponBase.fireRate);
		range.value = RangeToSlider(w.weaponBase.range);
		stability.value = StabilityToSlider(1/w.weaponBase.recoil);
		ammoType.gameObject.SetActive(true);
		ammoType.sprite = ammoSprite[(int) w.weaponBase.ammoType];
		clipSize.text = w.weaponBase.magazineSize.ToString();
		ammoSize.text = w.weaponBase.reloadBullets.ToString();
		ammoText.gameObject.SetActive(false);
	}
	
	private void SetMisteryUI() {
		weaponName.text = "???";
		stability.value = damage.value = range.value = firerate.value = 0;
		ammoType.gameObject.SetActive(false);
		ammoSize.text = clipSize.text = "?";
		ammoText.gameObject.SetActive(true);
	}
	
	private void EquipWeapon(WeaponStruct w) {
		if(currentWeaponInHand != null)
			currentWeaponInHand.gameObject.SetActive(false);
		
		currentWeaponInHand = w.meshInHand;
		currentWeaponInHand.gameObject.SetActive(true);
		
		// MenuCharacter must be on the same GameObject.
		GetComponent<MenuCharacter>().SetHoldStyle((int) w.holdStyle);
		heldWeapon = w.index;
		Save();
	}
	
	public void BuyEquipGun() {
		if(!currentWeapon.bought) {
			BuyWeapon(ref currentWeapon);
			// Refreshes the panel so the button reads Equip Gun after a successful purchase.
			// Buying does not equip; a second press does.
			SetActiveWeapon(currentWeapon.name);
		}
		else
			EquipWeapon(currentWeapon);
	}
	
	[System.Serializable]
	public class WeaponStruct {
		public string name;
		[HideInInspector]
		public int index;
		
		public WeaponBase weaponBase;
		
		public Transform meshInspector;
		public Transform meshInHand;
		public Button button;
		
		public HoldStyle holdStyle;
		
		public int cost;
		public int unlockLevel;
		public bool bought;
	}
	
	public enum HoldStyle {
		Pistol, Rifle, Heavy, Rocket
	};
	
	private void BuyWeapon(ref WeaponStruct w) {
		// Cost and unlock are checked again here, so a locked or unaffordable weapon changes
		// nothing and saves nothing.
		bool canBuy = (CanAfford(w) && Unlocked(w));
		if(canBuy) {
			CoinManager.instance.SpendCoin(w.cost);
			w.bought = true;
			Save();
		}
	}

	
	private void Save() {
		boughtGuns = BoughtGunsToInt();
		PlayerPrefs.SetInt("boughtGuns", boughtGuns);
		PlayerPrefs.SetInt("heldWeapon", heldWeapon);
	}
	
	private void Load() {
		boughtGuns  = PlayerPrefs.GetInt("boughtGuns" , 0);
		heldWeapon  = PlayerPrefs.GetInt("heldWeapon" , 0);
		
		IntToBoughtGuns(boughtGuns);
	}
	
	private int BoughtGunsToInt() {
		int result = 0;
		// Example: weapons 0 and 2 bought gives 1 + 4 = 5. Each index takes one bit of the 32-bit
		// int.
		for(int i = 0; i < weaponsDictionary.Count; i++) {
			WeaponStruct w = WeaponByIndex(i);
			if(w.bought)
				result += 1 << i;
		}
		return result;
	}
	
	private void IntToBoughtGuns(int result) {
		foreach(WeaponStruct w in weaponsDictionary.Values) {
			// A clear bit marks the weapon unbought and overrides its Inspector value.
			bool status = (result >> w.index & 1) == 1;
			if(status) {
				print("previously bought " + w.name);
			}
			w.bought = status;
		}
	}

	
	private float DamageToSlider(float dam) {
		return dam/maxDamage;
	}

	private float FirerateToSlider(float fir) {
		return fir/maxFirerate;
	}

	private float RangeToSlider(float ran) {
		return ran/maxRange;
	}

	private float StabilityToSlider(float sta) {
		return sta/maxStability;
	}
	
	private bool Unlocked(WeaponStruct w) {
		return RankManager.instance.LevelUnlocked(w.unlockLevel);
	}

	private bool CanAfford(WeaponStruct w) {
		return CoinManager.instance.CanAfford(w.cost);
	}
	
	private WeaponStruct WeaponByIndex(int idx) {
		foreach(WeaponStruct w in weaponsDictionary.Values)
			if(w.index == idx)
				return w;
		// Returns null when no weapon has the index, for example a saved heldWeapon past the end
		// of the array.
		return null;
	}
	
	/// <summary>
	/// Used for starting the game with the right weapon.
	/// </summary>
	/// <returns>Current held weapon</returns>
	public WeaponBase InitialWeapon() {
		// Reads the saved index directly, so it works without the dictionary that Start builds
		// only when inMenu is set.
		heldWeapon  = PlayerPrefs.GetInt("heldWeapon" , 0);
		
		return weaponsArray[heldWeapon].weaponBase;
	}
}
