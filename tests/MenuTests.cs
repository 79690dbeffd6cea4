/*
 * Drives the menu scene one frame at a time through the host and checks what is shown and what is
 * saved. Each test writes any PlayerPrefs it needs first, then LoadMenu builds the scene and picks
 * up the menu, character and shop behaviours. The tests call those behaviours' public methods,
 * press keys or let frames pass, then assert on UI text, sliders, meshes, transforms and
 * PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Scene
{
	MenuManager menus;
	MenuCharacter look;
	MenuWeapon shop;

	void LoadMenu()
	{
		SceneManager.LoadScene(Scenes.Menu);
		Host.Step();
		menus = Object.FindObjectOfType<MenuManager>();
		look = Object.FindObjectOfType<MenuCharacter>();
		shop = MenuWeapon.instance;
	}

	static string Label(Component c) { return c.GetComponentInChildren<Text>().text; }

	[Fact]
	public void PlayLoadsTheGameScene()
	{
		LoadMenu();
		Object.FindObjectOfType<MenuActions>().Play();
		Host.Step();
		// Assert.Null would check the reference, which the destroyed manager still is; == uses the
		// engine rule that a destroyed object equals null.
		Assert.True(menus == null);
		Assert.NotNull(Object.FindObjectOfType<Zombie>());
		Host.Step();
		Assert.Equal("Pistol", Scenes.player.GetComponent<PlayerBehaviour>().weapons[0].weapon);
	}

	[Fact]
	public void SwitchToMenuGlidesTheCameraThenShowsThePanel()
	{
		LoadMenu();
		GameObject main = menus.namedMenu[0].menuRect, character = menus.namedMenu[1].menuRect;
		Transform from = menus.namedMenu[0].camTransf, to = menus.namedMenu[1].camTransf;
		menus.SwitchToMenu("character");
		// Part way through, the camera is strictly between the two poses, at least 1 unit in x
		// from each, and neither panel is shown.
		Frames(0.5f, 0.05f);
		Assert.False(main.activeSelf);
		Assert.False(character.activeSelf);
		float x = Camera.main.transform.position.x;
		Assert.InRange(x, from.position.x + 1, to.position.x - 1);
		Frames(0.6f, 0.05f);
		// Once the glide ends the new panel is on and the camera sits on the target pose;
		// Assert.Equal goes through Vector3's Equals, which allows a squared distance under 1e-10.
		Assert.True(character.activeSelf);
		Assert.Equal(to.position, Camera.main.transform.position);
		Assert.Throws<KeyNotFoundException>(() => menus.SwitchToMenu("options"));
	}

	[Fact]
	public void MenuTransitionMovesToThePoseAndParentsThere()
	{
		LoadMenu();
		MenuTransition gun = Object.FindObjectOfType<MenuTransition>();
		gun.ChangeToWeaponInspection();
		Frames(1.1f);
		Assert.Equal(gun.weaponInspection.position, gun.transform.position);
		Assert.Same(gun.weaponInspection, gun.transform.parent);
		gun.ChangeToWeaponInhand();
		Frames(1.1f);
		Assert.Equal(gun.weaponInhand.position, gun.transform.position);
		Assert.Same(gun.weaponInhand, gun.transform.parent);
	}

	[Fact]
	public void CharacterShowsTheSavedLookAndSavesChanges()
	{
		// Saved before loading, so the character starts as JAP with a hat and pockets shown but no
		// backpack.
		PlayerPrefs.SetInt("faction", (int) Faction.JAP);
		PlayerPrefs.SetInt("headgear", (int) MenuCharacter.Headgear.Hat);
		PlayerPrefs.SetInt("pockets", 1);
		LoadMenu();
		Assert.Equal("JAP hat", look.headRenderer.sharedMesh.name);
		Assert.Equal("JAP A", look.bodyRenderer.sharedMaterial.name);
		Assert.True(look.pocketsRenderer.gameObject.activeSelf);
		Assert.False(look.backpackRenderer.gameObject.activeSelf);

		look.SetFaction((int) Faction.DE);
		look.SetMimetic(1);
		// SetBackpack and SetPockets toggle: the hidden backpack comes on and is saved as 1, and
		// the shown pockets go off and are saved as 0.
		look.SetBackpack();
		look.SetPockets();
		Assert.Equal("DE body", look.bodyRenderer.sharedMesh.name);
		Assert.Equal("DE B", look.headRenderer.sharedMaterial.name);
		Assert.True(look.backpackRenderer.gameObject.activeSelf);
		Assert.False(look.pocketsRenderer.gameObject.activeSelf);
		Assert.Equal((int) Faction.DE, PlayerPrefs.GetInt("faction"));
		Assert.Equal(1, PlayerPrefs.GetInt("mimetic"));
		Assert.Equal(1, PlayerPrefs.GetInt("backpack"));
		Assert.Equal(0, PlayerPrefs.GetInt("pockets"));

		// Setting the field alone changes nothing; a frame with U held applies it, and a frame
		// with R held brings back the saved look, DE's body and the saved headgear.
		look.faction = Faction.GB;
		Input.Press(KeyCode.U);
		Host.Step();
		Assert.Equal("GB body", look.bodyRenderer.sharedMesh.name);
		Input.Release(KeyCode.U);
		Input.Press(KeyCode.R);
		Host.Step();
		Assert.Equal(look.factionsModels[PlayerPrefs.GetInt("faction")].bodyMesh, look.bodyRenderer.sharedMesh);
		Assert.Equal((int) look.headgear, PlayerPrefs.GetInt("headgear"));

		look.SetHoldStyle(2);
		look.EnterPoseForCharacter();
		Assert.Equal(4, look.animator.GetInteger("HoldStyle"));
		look.ExitPoseForCharacter();
		Assert.Equal(2, look.animator.GetInteger("HoldStyle"));
		Assert.True(look.animator.GetBool("ChangeStyle"));
	}

	[Fact]
	public void HeadgearButtonsToggleOrSwap()
	{
		LoadMenu();
		look.SetHelmet();
		Assert.Equal(MenuCharacter.Headgear.Helmet, look.headgear);
		Assert.Equal("GB helmet", look.headRenderer.sharedMesh.name);
		look.SetHat();
		Assert.Equal(MenuCharacter.Headgear.Hat, look.headgear);
		look.SetHat();
		Assert.Equal(MenuCharacter.Headgear.None, look.headgear);
		Assert.Equal("GB head", look.headRenderer.sharedMesh.name);
	}

	[Fact]
	public void WeaponShopShowsBuysEquipsAndRestores()
	{
		LoadMenu();
		Assert.Equal("Level 2 to unlock", Label(shop.weaponsArray[2].button));
		Assert.Equal("mystery", shop.weaponsArray[2].button.transform.Find("Image").GetComponent<Image>().sprite.name);
		shop.SetActiveWeapon("Rifle");
		Assert.Equal("???", shop.weaponName.text);
		Assert.False(shop.buyEquipGun.gameObject.activeSelf);

		shop.SetActiveWeapon("Shotgun");
		Assert.Equal("Shotgun", shop.weaponName.text);
		Assert.Equal(0.5f, shop.damage.value, 4);
		Assert.Equal((1 / 0.35f) / 10, shop.firerate.value, 4);
		Assert.Equal(0.1f, shop.stability.value, 4);
		Assert.Equal("18", shop.clipSize.text);
		Assert.Equal("Buy Gun    60•", Label(shop.buyEquipGun));
		// Buying takes 60 of the 100 coins, leaving 40, changes the label to Equip Gun and sets
		// bit 1 of the boughtGuns mask, giving 2; a second press equips without charging.
		shop.BuyEquipGun();
		Assert.Equal("40", CoinManager.instance.coinUI.text);
		Assert.Equal("Equip Gun", Label(shop.buyEquipGun));
		Assert.Equal(2, PlayerPrefs.GetInt("boughtGuns"));
		shop.BuyEquipGun();
		Assert.Equal("40", CoinManager.instance.coinUI.text);
		Assert.True(shop.weaponsArray[1].meshInHand.gameObject.activeSelf);
		Assert.False(shop.weaponsArray[0].meshInHand.gameObject.activeSelf);
		Assert.Equal(1, look.animator.GetInteger("HoldStyle"));
		Assert.Equal(1, PlayerPrefs.GetInt("heldWeapon"));

		// A new Start restores the bought guns and the held weapon from the bitmask.
		PlayerPrefs.SetInt("boughtGuns", 5);
		LoadMenu();
		Assert.True(shop.weaponsArray[0].bought);
		Assert.False(shop.weaponsArray[1].bought);
		Assert.True(shop.weaponsArray[2].bought);
		Assert.True(shop.weaponsArray[1].meshInHand.gameObject.activeSelf);
		Assert.Equal("Shotgun", shop.InitialWeapon().weapon);
	}

	[Fact]
	public void LockedOrUnaffordableGunsAreNotBought()
	{
		LoadMenu();
		// The first press costs nothing, since 100 − 50 leaves the 50 shown below; with 50 left,
		// the 60-coin shotgun cannot be bought.
		shop.BuyEquipGun();
		CoinManager.instance.SpendCoin(50);
		shop.SetActiveWeapon("Shotgun");
		Assert.False(shop.buyEquipGun.interactable);
		shop.BuyEquipGun();
		Assert.False(shop.weaponsArray[1].bought);
		Assert.Equal("50", CoinManager.instance.coinUI.text);
		shop.SetActiveWeapon("Pistol");
		Assert.True(shop.buyEquipGun.interactable);

		PlayerPrefs.SetInt("numCoins", 500);
		LoadMenu();
		shop.SetActiveWeapon("Rifle");
		shop.BuyEquipGun();
		Assert.False(shop.weaponsArray[2].bought);
		Assert.Equal("600", CoinManager.instance.coinUI.text);
	}

	[Fact]
	public void CoinsLoadAddSpendSaveAndGoToSavings()
	{
		// The menu shows 100 more than the saved count: 7 shows as 107, and 500 as 600 in the test
		// above.
		PlayerPrefs.SetInt("numCoins", 7);
		LoadMenu();
		CoinManager coins = CoinManager.instance;
		Assert.Equal("107", coins.coinUI.text);
		new GameObject().AddComponent<CoinManager>();
		Assert.Same(coins, CoinManager.instance);
		coins.IncreaseNumCoins();
		// One coin is added, giving 108, and spending 200 with only 108 held takes nothing.
		coins.SpendCoin(200);
		Assert.Equal("108", coins.coinUI.text);
		coins.SpendCoin(8);
		// After spending 8, the 100 left is just enough for CanAfford(100) but not for 101.
		Assert.True(coins.CanAfford(100));
		Assert.False(coins.CanAfford(101));
		coins.Save();
		Assert.Equal(100, PlayerPrefs.GetInt("numCoins"));
		coins.SaveCoinsInSafe();
		Assert.Equal("0", coins.coinUI.text);
		Assert.Equal("100", coins.savingUI.text);
		coins.Load();
		Assert.True(coins.CanAfford(100));
	}

	[Fact]
	public void RankGrowsWithXpOneRankPerCallAndKeepsTheBestScore()
	{
		PlayerPrefs.SetInt("maxScore", 1000);
		LoadMenu();
		RankManager rank = RankManager.instance;
		Assert.False(rank.LevelUnlocked(2));
		// At rank 0, level 2 is locked and the first rank takes 100 XP, so 99 fills the slider to
		// 0.99 and one more reaches rank 1.
		rank.AddXP(99);
		Assert.Equal(0, rank.playerRank);
		Assert.Equal(0.99f, rank.rankSlider.value, 4);
		rank.AddXP(1);
		Assert.Equal(1, rank.playerRank);
		Assert.Equal("Private", rank.rankText.text);
		Assert.Equal("1", rank.rankNumber.text);
		Assert.Equal("score: 100", rank.scoreText.text);
		Assert.Equal(1000, PlayerPrefs.GetInt("maxScore"));
		// Only one rank is gained per call: rank 2 costs 590, so 4410 of the 5000 stay as saved
		// XP, and the score of 5100 beats the saved 1000.
		rank.AddXP(5000);
		Assert.Equal(2, rank.playerRank);
		Assert.True(rank.LevelUnlocked(2));
		Assert.Equal(2, PlayerPrefs.GetInt("playerRank"));
		Assert.Equal(5000 - 590, PlayerPrefs.GetInt("playerXp"));
		Assert.Equal(5100, PlayerPrefs.GetInt("maxScore"));

		// At the top rank, more XP raises no rank and the slider stays full at 1.
		rank.playerRank = rank.maxLevel;
		rank.AddXP(100000);
		Assert.Equal(rank.maxLevel, rank.playerRank);
		Assert.Equal(1, rank.rankSlider.value);
	}
}
