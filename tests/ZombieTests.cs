using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;

public class ZombieTests : Scene
{
	Zombie zombie;
	Zombie_old old;
	PlayerBehaviour player;

	/// <summary>The game scene with one of its two zombies left in it.</summary>
	void LoadGame(bool keepOld)
	{
		SceneManager.LoadScene(Scenes.Game);
		zombie = Scenes.zombie;
		old = Scenes.oldZombie;
		player = Scenes.player.GetComponent<PlayerBehaviour>();
		(keepOld ? zombie.gameObject : old.gameObject).SetActive(false);
	}

	string State { get { return Get<FSMsystem>(zombie, "fsm").CurrentState; } }
	bool Anim(Component c, string name) { return c.GetComponent<Animator>().GetBool(name); }

	void StepUntil(System.Func<bool> done)
	{
		for(int i = 0; i < 600 && !done(); i++)
			Host.Step(1 / 30f);
		Assert.True(done());
	}

	[Fact]
	public void ZombieChasesAttacksAndScratchesThePlayer()
	{
		LoadGame(false);
		StepUntil(() => Anim(zombie, "PlayerInRange"));
		Assert.Equal("atta", State);
		Assert.False(zombie.GetComponent<NavMeshAgent>().enabled);
		Assert.True(zombie.transform.position.z < 2);
		zombie.gameObject.SendMessage("AttackMiddle");
		Assert.Equal(0.8f, player.healthPercent, 4);
		zombie.gameObject.SendMessage("AttackExit");
		Assert.Equal("run", State);
		Assert.True(zombie.GetComponent<NavMeshAgent>().enabled);
		Assert.False(Anim(zombie, "PlayerInRange"));
		// Out of scratch range the attack's middle misses.
		Scenes.player.transform.position = new Vector3(0, 0, -5);
		zombie.gameObject.SendMessage("AttackMiddle");
		Assert.Equal(0.8f, player.healthPercent, 4);
	}

	[Fact]
	public void CalmZombieIdlesOrWalksUntilItSpotsOrFeelsThePlayerOrItsChillEnds()
	{
		LoadGame(false);
		zombie.SetCharacteristics(1, 0.2f, 1, 0.5f, 0, 1);
		Scenes.player.transform.position = new Vector3(0, 0, 13);
		Host.Step();
		Assert.Contains(State, new[] { "idle", "walk" });
		Assert.False(Anim(zombie, "PlayerSpotted"));
		// Behind it and beyond the feel distance: unseen.
		Scenes.player.transform.position = zombie.transform.position + new Vector3(0, 0, 4);
		Frames(1);
		Assert.Contains(State, new[] { "calm", "idle", "walk" });
		Scenes.player.transform.position = zombie.transform.position + new Vector3(0, 0, 2);
		Frames(0.1f);
		Assert.Equal("run", State);

		LoadGame(false);
		zombie.SetCharacteristics(1, 0.2f, 1, 0.5f, 0, 1);
		Scenes.player.transform.position = new Vector3(0, 0, 100);
		Frames(30);
		Assert.NotEqual("run", State);
		Frames(2);
		Assert.Equal("run", State);
		Assert.True(Anim(zombie, "PlayerSpotted"));
	}

	[Fact]
	public void HitsMultiplyOnTheHeadForcePursuitAndAHeadshotKillPaysDouble()
	{
		LoadGame(false);
		zombie.SetCharacteristics(1, 0.2f, 1, 0.5f, 0, 1);
		Scenes.player.transform.position = new Vector3(0, 0, 100);
		Host.Step();
		zombie.TakeHit(30, zombie.transform.position, Vector3.forward, "head");
		Assert.Equal(0.4f, zombie.healthPercent, 4);
		Assert.Equal("purs", State);
		zombie.TakeHit(10, zombie.transform.position, Vector3.forward);
		Assert.Equal(0.3f, zombie.healthPercent, 4);

		zombie.probabilityOfDroppingCoin = 1;
		int coins = Object.FindObjectsOfType<Coin>().Length;
		zombie.TakeHit(20, zombie.transform.position, Vector3.forward, "head");
		Assert.True(zombie.dead);
		Assert.True(Anim(zombie, "Dead"));
		Assert.False(zombie.headRenderer.gameObject.activeSelf);
		Assert.False(zombie.bodyCollider.enabled);
		Assert.Equal(coins + 1, Object.FindObjectsOfType<Coin>().Length);
		Assert.Equal("score: 100", RankManager.instance.scoreText.text);
		Frames(9.5f);
		Assert.Equal(0, zombie.transform.position.y, 4);
		Frames(10);
		Assert.True(zombie.transform.position.y < -0.4f);
		Frames(12);
		Assert.True(zombie == null);
	}

	[Fact]
	public void BodyKillDropsAmmoWhenNoCoinAndPaysSingle()
	{
		LoadGame(false);
		Host.Step();
		zombie.probabilityOfDroppingCoin = 0;
		zombie.probabilityOfDroppingAmmo = 1;
		zombie.TakeHit(100, zombie.transform.position, Vector3.forward);
		Assert.True(zombie.headRenderer.gameObject.activeSelf);
		Assert.Equal(Coin.PickupType.Ammo, Object.FindObjectsOfType<Coin>()[3].pickupType);
		Assert.Equal("score: 50", RankManager.instance.scoreText.text);
	}

	[Fact]
	public void PlayersDeathCalmsTheZombies()
	{
		LoadGame(true);
		zombie.gameObject.SetActive(true);
		StepUntil(() => Anim(zombie, "PlayerSpotted"));
		player.TakeDamage(1000);
		Host.Step();
		Assert.False(Anim(zombie, "PlayerSpotted"));
		Assert.Equal("calm", State);
		Assert.False(Get<bool>(old, "hasTarget"));
	}

	[Fact]
	public void OldZombieChasesAttacksAndTakesCharacteristics()
	{
		LoadGame(true);
		old.SetCharacteristics(2, 4, 50);
		Assert.Equal(2, old.GetComponent<NavMeshAgent>().speed);
		StepUntil(() => Anim(old, "PlayerInRange"));
		Assert.Equal(Zombie_old.State.Attack, Get<Zombie_old.State>(old, "currentState"));
		Assert.False(old.GetComponent<NavMeshAgent>().enabled);
		old.MiddleAttack();
		Assert.Equal(0.75f, player.healthPercent, 4);
		old.EndAttack();
		Assert.Equal(Zombie_old.State.Chase, Get<Zombie_old.State>(old, "currentState"));
		Assert.True(old.GetComponent<NavMeshAgent>().enabled);

		old.probabilityOfDroppingCoin = 1;
		old.TakeHit(20, old.transform.position, Vector3.forward);
		Assert.Equal(0.6f, old.healthPercent, 4);
		old.TakeHit(1, old.transform.position, Vector3.forward, "head");
		Assert.True(old.dead);
		Assert.False(old.head.activeSelf);
		Assert.Equal("score: 20", RankManager.instance.scoreText.text);
		Assert.Equal(4, Object.FindObjectsOfType<Coin>().Length);
		Frames(32);
		Assert.True(old == null);
	}

	[Fact]
	public void OldZombieHearsAShotOnlyWithinHearDistance()
	{
		LoadGame(true);
		old.probabilityOfStartAggressive = 0;
		old.hearProbability = 1;
		Scenes.player.transform.position = old.transform.position + new Vector3(0, 0, -25);
		Host.Step();
		old.gameObject.SendMessage("OnPlayerShoot");
		Assert.False(Anim(old, "PlayerSpotted"));
		Scenes.player.transform.position = old.transform.position + new Vector3(0, 0, -15);
		old.gameObject.SendMessage("OnPlayerShoot");
		Assert.True(Anim(old, "PlayerSpotted"));
		old.TakeDamage(1000);
		old.gameObject.SendMessage("OnPlayerShoot");
		Assert.Equal("Dead", Get<object>(old, "currentState").ToString());
	}

	[Fact]
	public void LivingEntityDiesAtZeroHealsCappedAndRegeneratesAfterTheWait()
	{
		LoadGame(false);
		Scenes.player.transform.position = new Vector3(0, 0, 100);
		player.regenerateHealth = true;
		player.waitTimeToRegenerate = 2;
		player.regenerateSpeed = 10;
		Host.Step();
		player.TakeDamage(30);
		Frames(1.5f);
		Assert.Equal(0.7f, player.healthPercent, 4);
		Frames(1.5f);
		Assert.InRange(player.healthPercent, 0.71f, 0.85f);
		Frames(5);
		Assert.Equal(1, player.healthPercent);
		player.TakeDamage(50);
		player.Heal(80);
		Assert.Equal(1, player.healthPercent);

		player.invincible = true;
		player.TakeDamage(500);
		Assert.False(player.dead);
		Assert.Equal(1, player.healthPercent);
		player.invincible = false;

		int deaths = 0;
		player.OnDeath += () => deaths++;
		player.TakeDamage(99);
		Assert.False(player.dead);
		player.TakeDamage(1);
		Assert.True(player.dead);
		player.TakeDamage(1);
		player.Heal(50);
		Assert.Equal(1, deaths);
		Assert.Equal(0, player.healthPercent);
	}
}
