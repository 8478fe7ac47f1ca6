/*
 * Tests of equipped defences and traps, run headlessly through Host, which advances frames and
 * simulated time. Each test calls EffectsTests.Level first, builds a defence by hand from new
 * GameObjects and level data, spawns enemies, runs time, then checks enemy hp and speed, which
 * state objects are active, and the PlayerPrefs keys "<name>.count", "<name>.state" and
 * "EquippedDefense". PlayerPrefs and EffectsTests.global are shared by all the parts. A test ends
 * a level by setting global.state to GameState.Ended and running one frame, which is when wear is
 * saved.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The equipped defences and traps of a level: they work on the enemies that touch them, wear out,
/// save their wear when the level ends and unequip their item when the last one is used up.
/// </summary>
public class TrapsTests
{
	// The shop item a defence counts under, "<name>.count" of them owned, equipped in the first slot.
	static Transform Owned(string name, int count)
	{
		InventoryItem item = Host.Prefab(name).AddComponent<InventoryItem>();
		item.categoryName = "Defense";
		item.countLimit = 3;
		PlayerPrefs.SetInt(name + ".count", count);
		// Three pipe-terminated slots, with this item in the first and the other two "empty".
		PlayerPrefs.SetString("EquippedDefense", "Prefabs/Defense/Shop/" + name + "|empty|empty|");
		return item.transform;
	}

	static void Equipped(bool expected)
	{
		// Only the first slot is checked: equipped means it no longer starts with "empty".
		Assert.Equal(expected, !PlayerPrefs.GetString("EquippedDefense").StartsWith("empty"));
	}

	// Spikes of 10 hp (10 damage at the first touch, then 5 a second), worn through three states.
	static SpikesController Spikes(int count)
	{
		Transform item = Owned("Spikes", count);
		GameObject visuals = Host.Prefab("SpikesStates");
		ItemStatesController states = visuals.AddComponent<ItemStatesController>();
		states.states = new ItemState[3];
		// The tests show which state is active: a remaining fraction of 1 shows State0, 0.5 shows
		// State1 and 0.2 shows State2.
		float[] values = { 0.6f, 0.3f, 0 };
		for (int i = 0; i < 3; i++)
		{
			GameObject state = LevelScene.Child(visuals, "State" + i);
			states.states[i] = state.AddComponent<ItemStateWithValue>();
			((ItemStateWithValue)states.states[i]).value = values[i];
		}
		GameObject prototype = Host.Prefab("SpikesTrap");
		// Every trap in this file sits at (0, -2.8) with a trigger collider, and the tests rely on
		// their enemies touching it.
		prototype.transform.position = new Vector3(0, -2.8f, 0);
		prototype.AddComponent<BoxCollider2D>().isTrigger = true;
		Spikes spikes = prototype.AddComponent<Spikes>();
		spikes.interval = 1;
		spikes.stateObjPrototype = visuals;
		SpikesController controller = new GameObject("Defense").AddComponent<SpikesController>();
		controller.obj = item;
		controller.prototype = prototype.transform;
		controller.levels = new[] { new SpikesLevel { initialDamageMin = 10, initialDamageMax = 10, periodicDamageMin = 5, periodicDamageMax = 5, hp = 10 } };
		return controller;
	}

	static GameObject CurrentState(SpikesController controller)
	{
		// Returns the first active state object, or null when all of them are hidden.
		foreach (ItemState state in controller.GetComponentInChildren<ItemStatesController>().states)
			if (state.gameObject.activeSelf)
				return state.gameObject;
		return null;
	}

	[Fact]
	public void SpikesHurtTheEnemyOnThemWearAndSaveTheirWearWhenTheLevelEnds()
	{
		EffectsTests.Level();
		SpikesController spikes = Spikes(1);
		Enemy enemy = EffectsTests.Enemy("Orc", 0, 100);
		Host.Frame();
		Assert.Equal("State0", CurrentState(spikes).name);

		Host.Run(4.5f);

		// 70 = 100 − 10 at the first touch − 5 for each of the ticks at 1, 2, 3 and 4 s within the
		// 4.5 s run.
		Assert.Equal(100 - 10 - 4 * 5, enemy.hp);
		Assert.Equal("State1", CurrentState(spikes).name);
		EffectsTests.global.state = GameState.Ended;
		Host.Frame();
		// One pipe-terminated fraction per entry; the first spikes are half worn and the others
		// untouched.
		Assert.Equal("0.5|1|1|", PlayerPrefs.GetString("Spikes.state"));
		Assert.Equal(1, PlayerPrefs.GetInt("Spikes.count"));
		Equipped(true);
	}

	[Fact]
	public void TheSavedWearIsRestoredAtTheStartAndTheLastSpikesUsedUpUnequipTheItem()
	{
		EffectsTests.Level();
		// Seeded before the controller is built, so its start reads this wear and shows State2
		// straight away.
		PlayerPrefs.SetString("Spikes.state", "0.2|1|1|");
		SpikesController spikes = Spikes(1);
		Host.Run(0.1f);
		Assert.Equal("State2", CurrentState(spikes).name);

		Enemy enemy = EffectsTests.Enemy("Orc", 0, 100);
		Host.Run(1.5f);
		// A first hit of 10 plus one tick of 5 leaves nothing of the 0.2 wear, so the first spikes
		// are hidden and the enemy is at 85.
		Assert.False(spikes.transform.GetChild(0).gameObject.activeSelf);
		Assert.Equal(100 - 10 - 5, enemy.hp);
		EffectsTests.global.state = GameState.Ended;
		Host.Frame();

		// The only spikes owned are used up, so the count drops to 0 and the slot is emptied.
		Assert.Equal(0, PlayerPrefs.GetInt("Spikes.count"));
		Equipped(false);
	}

	// A shield that takes two hits and hits back for 10, with its bar.
	static Shield Shield(int count)
	{
		Transform item = Owned("Shield", count);
		GameObject wall = new GameObject("Shield");
		wall.transform.position = new Vector3(0, -2.8f, 0);
		wall.AddComponent<SpriteRenderer>();
		wall.AddComponent<BoxCollider2D>().isTrigger = true;
		Shield shield = wall.AddComponent<Shield>();
		shield.shopObj = item.gameObject;
		// No visual states, so only the hits and the bar show the wear.
		shield.states = new ObjectStates[0];
		shield.levels = new[] { new ShieldLevel { damage = 10, hits = 2 } };
		return shield;
	}

	static PartTransparency Bar(Shield shield)
	{
		GameObject bar = new GameObject("ShieldBar");
		bar.AddComponent<SpriteRenderer>();
		PartTransparency part = bar.AddComponent<PartTransparency>();
		// The bar follows the shield it is given as prototype; its percent is the share of hits
		// left.
		bar.AddComponent<shieldBar>().prototype = shield;
		return part;
	}

	static Enemy Attacker()
	{
		Enemy enemy = EffectsTests.Enemy("Orc", 0, 100);
		enemy.attackType = AttackType.Melee;
		enemy.damage = 5;
		// With a cooldown of 1 and a delay of 0.2, attacks land at about 0.2 s and 1.2 s.
		enemy.attackCooldown = 1;
		enemy.attackAnimationDelay = 0.2f;
		return enemy;
	}

	[Fact]
	public void TheShieldTakesTheAttacksHitsBackAndBreaksUsingUpTheLastOne()
	{
		EffectsTests.Level();
		Shield shield = Shield(1);
		PartTransparency bar = Bar(shield);
		Enemy enemy = Attacker();
		Host.Run(0.5f);

		// One attack by 0.5 s: the shield hits back for 10, and 1 of its 2 hits is left, hence
		// 0.5.
		Assert.Equal(90, enemy.hp);
		Assert.Equal(0.5f, bar.percent);
		Host.Run(1.5f);

		Assert.Equal(80, enemy.hp);
		// The second attack breaks it and uses up the only shield owned.
		Assert.False(shield.gameObject.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("Shield.count"));
		Equipped(false);
	}

	[Fact]
	public void TheShieldsWearIsSavedAtTheEndAndRestoredAndItsBarHidesWithNoneOwned()
	{
		EffectsTests.Level();
		Shield shield = Shield(2);
		Attacker();
		Host.Run(0.5f);
		EffectsTests.global.state = GameState.Ended;
		Host.Frame();
		// The shield's state is saved as a single float, the share of hits left.
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("Shield.state"));

		PartTransparency bar = null;
		// NextLevel runs the builder for the new level, so bar is only assigned inside it.
		EffectsTests.NextLevel(() => bar = Bar(Shield(2)));
		Host.Run(1.5f);
		// The rebuilt shield starts from the 0.5 saved at the end of the previous level.
		Assert.Equal(0.5f, bar.percent);

		EffectsTests.NextLevel(() => bar = Bar(Shield(0)));
		// With none owned, the shield is hidden by hand, and the bar is expected to hide with it.
		bar.GetComponent<shieldBar>().prototype.gameObject.SetActive(false);
		Host.Run(1.5f);
		Assert.False(bar.gameObject.activeSelf);
	}

	static GameObject Trap(string name)
	{
		GameObject trap = new GameObject(name);
		trap.transform.position = new Vector3(0, -2.8f, 0);
		trap.AddComponent<BoxCollider2D>().isTrigger = true;
		return trap;
	}

	static Oil Oil(GameObject parent)
	{
		Oil oil = LevelScene.Child(parent, "Oil").AddComponent<Oil>();
		oil.levels = new[] { new OilLevel { totalTime = 10 } };
		oil.unholyEnemies = new Transform[0];
		// The Fire prefab given a burn effect, added to an enemy whose oil is lit.
		oil.ignitePrototype = EffectsTests.Burn(Host.Prefab("Fire")).transform;
		return oil;
	}

	[Fact]
	public void TheTorchBurnsTheVulnerableOnceIgnitesTheOilOfOthersAndWearsOut()
	{
		EffectsTests.Level();
		Torch torch = Trap("Torch").AddComponent<Torch>();
		torch.itemReference = Owned("Torch", 1);
		torch.levels = new[] { new TorchLevel { damage = 20 } };
		// Only ghosts take the torch's 20 damage; other enemies have their oil lit instead.
		torch.vulnerableEnemies = new[] { Host.Prefab("Ghost").transform };
		// Each use costs hpDamage. The torch is still standing after the first ghost and the oiled
		// orc, and the second ghost wears it out.
		torch.hp = 2;
		torch.hpDamage = 1;
		Enemy ghost = EffectsTests.Enemy("Ghost", 0, 100);
		Oil(EffectsTests.Enemy("Orc", 0, 100).gameObject);
		Host.Run(1);

		// 80 = 100 − 20, dealt only once even though the ghost stays on the torch for a second.
		Assert.Equal(80, ghost.hp);
		// The orc's Oil child is replaced by an Ignite child.
		Assert.NotNull(GameObject.Find("Orc/Ignite"));
		Assert.Null(GameObject.Find("Orc/Oil"));
		Assert.True(torch.gameObject.activeSelf);
		EffectsTests.Enemy("Ghost", 0, 100);
		Host.Run(0.1f);

		Assert.False(torch.gameObject.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("Torch.count"));
		Equipped(false);
	}

	// A puddle of 2 hp halving the speed of the enemies in it; one oil is owned, not equipped.
	static Pool Pool()
	{
		Transform oilItem = Owned("OilPool", 1);
		Pool pool = Trap("Pool").AddComponent<Pool>();
		pool.shopObj = Owned("Pool", 1).gameObject;
		GameObject puddle = Host.Prefab("Puddle");
		PuddlesController puddles = puddle.AddComponent<PuddlesController>();
		// Children named after the first four PuddleState values, so that the pool can show one
		// per state.
		puddles.puddles = new GameObject[4];
		for (int i = 0; i < 4; i++)
			puddles.puddles[i] = LevelScene.Child(puddle, ((PuddleState)i).ToString());
		pool.state = PuddleState.CleanDay;
		pool.levels = new[] { new PoolLevel { hp = 2, slowFactor = 2, prototype = puddle } };
		pool.oilPoolPrototype = oilItem;
		pool.oilDripPrototype = Oil(Host.Prefab("Drip")).transform;
		return pool;
	}

	[Fact]
	public void TheOiledPoolSlowsAndOilsTheEnemiesInItAndWearsOutWhileOccupied()
	{
		EffectsTests.Level();
		Pool pool = Pool();
		// With OilPool in the second slot, the pool shows its Oiled puddle instead of CleanDay.
		PlayerPrefs.SetString("EquippedDefense", "Prefabs/Defense/Shop/Pool|Prefabs/Defense/Shop/OilPool|empty|");
		Enemy enemy = EffectsTests.Enemy("Orc", 0, 100);
		Host.Frame();
		float speed = enemy.speed;
		Transform shown = pool.transform.GetChild(0);
		Assert.True(shown.FindChild("Oiled").gameObject.activeSelf && !shown.FindChild("CleanDay").gameObject.activeSelf);

		Host.Run(0.1f);
		// slowFactor 2 halves the speed.
		Assert.Equal(speed / 2, enemy.speed);
		Assert.NotNull(enemy.transform.FindChild("Oil"));
		Assert.True(pool.gameObject.activeSelf);

		// The 2 hp wear away while the enemy stays in the pool. When it breaks, the speed is given
		// back, both items are used up and every slot is emptied.
		Host.Run(2.2f);
		Assert.False(pool.gameObject.activeSelf);
		Assert.Equal(speed, enemy.speed);
		Assert.Equal(0, PlayerPrefs.GetInt("Pool.count"));
		Assert.Equal(0, PlayerPrefs.GetInt("OilPool.count"));
		Assert.Equal("empty|empty|empty|", PlayerPrefs.GetString("EquippedDefense"));
	}

	[Fact]
	public void APoolWithTheOilNotEquippedLeavesTheOilAndGivesAnEnemyWalkingAwayItsSpeedBack()
	{
		EffectsTests.Level();
		Pool pool = Pool();
		Enemy enemy = EffectsTests.Enemy("Orc", 0, 100);
		enemy.speed = -1; // its speed after Start is above 0: it walks to the right
		Host.Frame();
		float speed = enemy.speed;

		Host.Run(0.1f);
		Assert.Equal(speed / 2, enemy.speed);
		Assert.Null(enemy.transform.FindChild("Oil"));
		Host.Run(2.2f);

		Assert.False(pool.gameObject.activeSelf);
		Assert.Equal(speed, enemy.speed);
		// The oil was not equipped, so it is neither put on the enemy nor used up.
		Assert.Equal(1, PlayerPrefs.GetInt("OilPool.count"));
	}

	[Fact]
	public void APoolStartedBeforeTheGlobalObjectWaitsForItWithOnePuddleAndThenSlows()
	{
		EffectsTests.Level();
		// The global object is inactive while the pool starts.
		EffectsTests.global.gameObject.SetActive(false);
		Pool pool = Pool();
		Host.Run(0.1f);
		EffectsTests.global.gameObject.SetActive(true);
		Enemy enemy = EffectsTests.Enemy("Orc", 0, 100);
		Host.Frame();
		float speed = enemy.speed;
		Host.Run(0.1f);

		// Only one puddle is shown, the slowing still works once global returns, and no errors
		// were logged.
		Assert.Equal(1, pool.transform.childCount);
		Assert.Equal(speed / 2, enemy.speed);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheRotsGasFreezesTheEnemiesInItKillsTheVulnerableAndItsLastChargeUnequipsIt()
	{
		EffectsTests.Level();
		Rot rot = new GameObject("Rot").AddComponent<Rot>();
		rot.transform.position = new Vector3(0, -2.8f, 0);
		rot.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
		LevelScene.Child(rot.gameObject, "Sprite").AddComponent<SpriteRenderer>();
		GameObject gas = LevelScene.Child(rot.gameObject, "Gas");
		gas.AddComponent<SpriteRenderer>();
		gas.AddComponent<SpriteSizing>();
		ParticleSystem particles = gas.AddComponent<ParticleSystem>();
		rot.storeObj = Owned("Rot", 1).gameObject;
		// One charge, a freeze of 2 s, and enemies within one cell are affected.
		rot.levels = new[] { new RotLevel { cellRadius = 1, reloadTime = 1, freezeTime = 2, chargesCount = 1 } };
		rot.invulnerableEnemies = new Transform[0];
		rot.vulnerableEnemies = new[] { Host.Prefab("Ghost").transform };
		Enemy enemy = EffectsTests.Enemy("Orc", 0, 100);
		Enemy ghost = EffectsTests.Enemy("Ghost", 0, 100);
		Host.Frame();
		// Waits at most 300 frames for the gas to start emitting, so the test cannot hang.
		for (int i = 0; i < 300 && !particles.enableEmission; i++)
			Host.Frame();
		Host.Run(0.1f);

		// The orc is stopped with its animator off, and the vulnerable ghost is killed outright.
		Assert.True(enemy.Stoped);
		Assert.False(enemy.GetAnimator().enabled);
		Assert.True(ghost.IsDead);
		Host.Run(2);
		// After the 2 s freeze the orc moves and animates again.
		Assert.False(enemy.Stoped);
		Assert.True(enemy.GetAnimator().enabled);
		EffectsTests.global.state = GameState.Ended;
		Host.Frame();
		// The only charge is spent, so at the end of the level the count is 0 and the item is
		// unequipped.
		Assert.Equal(0, PlayerPrefs.GetInt("Rot.count"));
		Equipped(false);
	}

	[Fact]
	public void TheArmorShowsOnTheHeroAndOnItsBarSavesItsWearAndUnequipsWhenItBreaks()
	{
		EffectsTests.Level();
		Hero hero = EffectsTests.Hero();
		GameObject plate = LevelScene.Child(hero.gameObject, "Plate");
		// Hidden at first; the armor shows its objects on the first frame.
		plate.SetActive(false);
		Armor armor = hero.gameObject.AddComponent<Armor>();
		armor.armorItemObj = Owned("Armor", 1).gameObject;
		armor.levels = new[] { new ArmorLevel { hp = 50 } };
		armor.armorObjs = new[] { plate };
		GameObject bar = new GameObject("ArmorBar");
		bar.AddComponent<SpriteRenderer>();
		PartTransparency part = bar.AddComponent<PartTransparency>();
		bar.AddComponent<ArmorBar>();
		Host.Frame();
		Assert.True(plate.activeSelf);

		hero.ReceiveDamage(20);
		Host.Frame();
		// The armor takes all 20 damage: the hero keeps 100 hp and the bar reads (50 − 20) / 50 =
		// 0.6.
		Assert.Equal(100, hero.hp);
		Assert.Equal(0.6f, part.percent);
		EffectsTests.global.state = GameState.Ended;
		Host.Frame();
		Assert.Equal(0.6f, PlayerPrefs.GetFloat("Armor.state"));

		// 40 is more than the 30 hp left, so the armor breaks: the plate and the bar hide and the
		// only armor owned is used up.
		hero.ReceiveDamage(40);
		Host.Run(0.1f);
		Assert.False(plate.activeSelf || bar.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("Armor.count"));
		Equipped(false);
	}
}
