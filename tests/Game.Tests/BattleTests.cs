/*
 * Plays the battle in the Level1 scene that LevelScene.Build assembles. Level() resets the host,
 * loads the scene, stores global, the hero and the scene bow's arrow in static fields, fixes the
 * bow at 10 damage and switches the spawner off. The helpers add what a test needs: enemy prefabs
 * and spawned copies, waves, coins, weapons and counting achievements. The test then advances time
 * with Host.Frame and Host.Run, taps through Scene.Tap, and asserts on Global's counters,
 * PlayerPrefs keys, scene objects and Host.errors. The static fields are shared and rewritten by
 * each Level call, so every test calls Level first.
 */
using UnityEngine;
using Xunit;
using static LevelScene;

/// <summary>
/// The battle's jobs in a level scene: aim and shoot, hits, enemies and bosses, rewards, waves, the level's result, the
/// weapon bar, pausing and the near-death potion event.
/// </summary>
public class BattleTests
{
	static Global global;
	internal static Hero hero;
	/// <summary>
	/// The scene bow's charge prefab, which the bow, enemy and coin helpers hand on as their
	/// charge. They all need Level to have run first.
	/// </summary>
	internal static Transform arrow;

	// The start's level scene "Level1" (example/LevelScene.cs), its waves held back until a test sets them, and its
	// bow doing 10 damage.
	internal static void Level()
	{
		Host.Reset();
		PlayerPrefs.SetString("Language", "en");
		Host.AddScene("Level1", LevelScene.Build);
		Application.LoadLevel("Level1");
		global = GameObject.Find("global").GetComponent<Global>();
		hero = GameObject.Find("Hero").GetComponent<Hero>();
		Bow bow = hero.GetComponentInChildren<Bow>();
		// A single level with min and max both 10 makes every arrow do exactly 10. The hp checks
		// below rely on that, for example 30 to 20 after one hit.
		bow.levels = new[] { new WeaponLevel { minDamage = 10, maxDamage = 10 } };
		arrow = bow.chargePrototype;
		// With the spawner off, no enemy appears until a test places one itself or calls Waves,
		// which sets the waves and turns the spawner back on.
		GameObject.Find("SpawnControl").GetComponent<SpawnControl>().enabled = false;
	}

	// The scene's SpawnControl running the given waves.
	static GameObject Waves(params WaveSpawner[] waves)
	{
		SpawnControl spawn = GameObject.Find("SpawnControl").GetComponent<SpawnControl>();
		spawn.waves = waves;
		spawn.enabled = true;
		return spawn.gameObject;
	}

	// A bow as the weapon prefabs hold it: levels of 10 and 30 damage, a shot each 0.5 s, the SimpleArrow, its Quiver.
	static Bow Bow(GameObject obj)
	{
		obj.layer = 8;
		Bow bow = obj.AddComponent<Bow>();
		// Level index 1 gives 30 damage. The weapon-slot test sets "Hunter bow.level" to 1 and
		// reads 30 back from the fired charge.
		bow.levels = new[] { new WeaponLevel { minDamage = 10, maxDamage = 10 }, new WeaponLevel { minDamage = 30, maxDamage = 30 } };
		bow.cooldown = 0.5f;
		bow.attackSpeed = 15;
		bow.chargePrototype = arrow;
		bow.chargesSet = new[] { arrow };
		Quiver quiver = obj.AddComponent<Quiver>();
		// Three charges that reload 0.5 s apart.
		quiver.maxAmmo = quiver.currentAmmo = 3;
		quiver.reload = quiver.reloadDelay = 0.5f;
		return bow;
	}

	// The level's bandit prefab under another name and hp, with a "Weapon" shooting the SimpleArrow.
	static Enemy EnemyPrefab(string name, float hp)
	{
		// The prefab is renamed because Spawn copies the prefab's name and kill counts are keyed
		// by it, as in "Bandit.killed".
		Enemy enemy = LevelScene.Bandit().GetComponent<Enemy>();
		enemy.name = name;
		enemy.hp = hp;
		Child(enemy.gameObject, "Weapon");
		enemy.chargePrototype = arrow;
		enemy.chargeSpeed = 10;
		return enemy;
	}

	// An enemy prefab's body: "Sprite" with the Animator and collider, "Weapon", the rigidbody; shooting the SimpleArrow.
	internal static T EnemyBody<T>(string name, float hp) where T : Enemy
	{
		// Unlike EnemyPrefab, this builds the body on an empty prefab, so T can be any Enemy
		// subclass. Its 1 by 2 collider sits on "Sprite", not on the root.
		GameObject obj = Host.Prefab(name);
		GameObject sprite = Child(obj, "Sprite");
		Child(obj, "Weapon");
		sprite.AddComponent<SpriteRenderer>();
		sprite.AddComponent<Animator>();
		sprite.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
		obj.AddComponent<Rigidbody2D>().gravityScale = 0;
		T enemy = obj.AddComponent<T>();
		enemy.hp = hp;
		enemy.attackCooldown = 1;
		enemy.chargePrototype = arrow;
		enemy.chargeSpeed = 10;
		return enemy;
	}

	// As the spawners place an enemy: a copy named after its prefab.
	internal static T Spawn<T>(T prefab, float x, float y) where T : Component
	{
		Transform enemy = (Transform)Object.Instantiate(prefab.transform, new Vector3(x, y, 0), Quaternion.identity);
		// The copy's name is set back to the prefab's, which GameObject.Find lookups and the
		// name-keyed PlayerPrefs counts below expect.
		enemy.name = prefab.transform.name;
		return enemy.GetComponent<T>();
	}

	// A dropped coin's prefab: tapped, it adds its gold and flies to the gold display.
	static GetCoinButton CoinPrefab(float chance)
	{
		GameObject coin = Host.Prefab("Coin");
		coin.AddComponent<SpriteRenderer>();
		coin.AddComponent<BoxCollider2D>();
		coin.AddComponent<Rigidbody2D>().gravityScale = 0;
		coin.AddComponent<Button>();
		coin.AddComponent<DropAnimationActivatable>();
		GetCoinButton button = coin.AddComponent<GetCoinButton>();
		// The drop chance: the tests use 1 to always drop a coin and 0 to never drop one. value is
		// the gold a tapped coin adds, so one tap adds 3 to "gold".
		button.chance = chance;
		button.value = 3;
		return button;
	}

	// The scene's achievements, counting the events of one name under "<name>.count".
	internal static void Counting(string eventName)
	{
		GameObject obj = new GameObject("Achievements");
		Achievements.CounterAchievement counter = obj.AddComponent<Achievements.CounterAchievement>();
		// Id and countedEvent are both the event's name, so the count lands under "<event>.count".
		// The goal of 10 stays above every count these tests reach.
		counter.Id = counter.countedEvent = eventName;
		counter.levels = new[] { new Achievements.AchievementLevel { goal = 10 } };
		obj.AddComponent<Achievements.AchievementsController>();
	}

	static void Tap(float x, float y)
	{
		Scene.Tap(new Vector3(x, y, 0));
	}

	// Waits out the bow's cooldown, then taps there.
	internal static void Shoot(float x, float y)
	{
		Host.Run(0.5f);
		Tap(x, y);
	}

	static string Text(string path)
	{
		return GameObject.Find(path).GetComponent<TextMesh>().text;
	}

	[Fact]
	public void ATouchOnTheBattlefieldFiresTheActiveBowAtThatPointAndTheQuiverShowsTheShot()
	{
		Level();
		GameObject pause = new GameObject("PauseButton");
		// The pause button's 1 by 1 collider covers (0, 0), so the first tap lands on it and fires
		// nothing. The second tap is away from it and does fire.
		pause.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
		pause.AddComponent<Button>();
		Host.Run(0.5f);
		Tap(0, 0);
		Assert.Null(GameObject.Find("SimpleArrow"));

		Tap(-1.5f, 3.5f);
		Host.Frame();

		GameObject shot = GameObject.Find("SimpleArrow");
		Vector2 velocity = shot.GetComponent<Rigidbody2D>().velocity;
		Assert.Equal(16f, velocity.magnitude, 3);
		// Equal x and y mean the arrow flies at 45 degrees toward the tapped point.
		Assert.Equal(velocity.x, velocity.y, 3);
		Assert.Equal(1, global.shotsCount);
		// One shot takes the quiver from 3 to 2. Of the three charge icons, "1" keeps its sprite
		// and "2" has none.
		Assert.Equal(2, hero.GetComponentInChildren<Quiver>().currentAmmo);
		Transform icons = GameObject.Find("GUI/Charges").transform;
		Assert.Equal(3, icons.childCount);
		Assert.NotNull(icons.Find("1").GetComponent<SpriteRenderer>().sprite);
		Assert.Null(icons.Find("2").GetComponent<SpriteRenderer>().sprite);
		Host.Run(2);
		Assert.False(shot.activeSelf);
		// Two seconds later the arrow is inactive under ObjectPool, so a spent shot is returned to
		// the pool, not destroyed.
		Assert.Equal("ObjectPool", shot.transform.parent.name);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AFanOfKnivesThrowsAllItsKnivesAndTheNextFanWaitsOutTheCooldown()
	{
		Level();
		PlayerPrefs.SetInt("Knives.charges", 10);
		// The simple bow is switched off so that only the knives answer the taps.
		GameObject.Find("Hero/Weapon/Simple bow").SetActive(false);
		// The knives as the weapon prefab holds them: a fan of three, 1.2 s apart, their charges and Quiver.
		GameObject knives = Child(hero.gameObject, "Weapon/Knives", 0.5f, 0.5f);
		knives.layer = 8;
		ThrowingObjs throwing = knives.AddComponent<ThrowingObjs>();
		throwing.levels = new[] { new ThrowingWeaponLevel { minDamage = 5, maxDamage = 5 } };
		throwing.cooldown = 1.2f;
		throwing.attackSpeed = 15;
		throwing.chargePrototype = arrow;
		throwing.chargesSet = new[] { arrow };
		Quiver quiver = knives.AddComponent<Quiver>();
		quiver.maxAmmo = quiver.currentAmmo = 3;
		// Waits out the knives' 1.2 s cooldown before the first throw.
		Host.Run(1.2f);

		Tap(0, 3);
		Host.Frame();
		// One tap throws the whole fan of three, and each knife counts as a shot.
		Assert.Equal(3, global.shotsCount);
		Host.Run(0.2f);
		Tap(0, 3);
		Host.Frame();
		// Only 0.2 s of the 1.2 s cooldown has passed, so this tap throws nothing.
		Assert.Equal(3, global.shotsCount);
		Host.Run(1);
		Tap(0, 3);
		Host.Frame();

		// 0.2 + 1 = 1.2 s has now passed, so the second fan goes out: 3 + 3 = 6.
		Assert.Equal(6, global.shotsCount);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AnArrowThatHitsAnEnemyDamagesItSticksInItAndCountsTheHit()
	{
		Level();
		Enemy enemy = Spawn(EnemyPrefab("Bandit", 30), 0, -2);

		Shoot(0, -2);
		Host.Run(0.5f);

		Assert.Equal(20, enemy.hp);
		Assert.Equal(1, global.succsessShotsCount);
		Charge stuck = enemy.GetComponentInChildren<Charge>();
		// The arrow stays in the enemy as a child of its "Sprite", where the collider is.
		Assert.Equal(enemy.transform.Find("Sprite"), stuck.transform.parent);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AMeleeEnemyAtTheHeroLineStopsAndAttacksTheHero()
	{
		Level();
		Counting("OnPlayerWounded");
		Enemy enemy = Spawn(EnemyPrefab("Bandit", 30), -3, -2);

		// Starting at x = -3, the bandit reaches the hero line around -4.5 within 1.5 s and lands
		// one hit: 100 to 90.
		Host.Run(1.5f);
		Assert.InRange(enemy.transform.position.x, -4.6f, -4.4f);
		Assert.Equal(90, hero.hp);
		Host.Run(2.5f);

		Assert.InRange(enemy.transform.position.x, -4.6f, -4.4f);
		Assert.Equal(70, hero.hp);
		// Two more hits in the next 2.5 s leave 70, and 100 - 70 = 30 is three hits of 10,
		// matching the three OnPlayerWounded counts.
		Assert.Equal(3, PlayerPrefs.GetInt("OnPlayerWounded.count"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheBarbarianBossStopsAtItsCellAndItsTimedAttackHitsTheHero()
	{
		Level();
		GameObject obj = Host.Prefab("Barbarian");
		Child(obj, "Sprite").AddComponent<Animator>();
		BarbarianBoss boss = obj.AddComponent<BarbarianBoss>();
		boss.hp = 500;
		boss.speed = 1;
		boss.attackPositions = new System.Collections.Generic.List<StopPositions> { new StopPositions { cell = 3, time = 6 } };
		boss.bossAttackCooldown = 5;
		boss.bossAttackDamage = 25;
		boss = (BarbarianBoss)Spawn(boss, 8, -2);

		// After 5 s the boss has stopped at cell 3 near x = 3.55 but has not attacked yet. By 7 s
		// its timed attack has taken 25: 100 to 75.
		Host.Run(5);
		float x = boss.transform.position.x;
		Assert.Equal(3.55f, x, 1);
		Assert.Equal(100, hero.hp);
		Host.Run(2);

		Assert.Equal(75, hero.hp);
		// The position is unchanged after the attack, so the boss stays at its cell while
		// attacking.
		Assert.Equal(x, boss.transform.position.x);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AKilledEnemyPaysAndItsTappedCoinFliesToTheGoldDisplayAndAddsItsGold()
	{
		Level();
		Enemy prefab = EnemyPrefab("Bandit", 10);
		prefab.coinPrototype = CoinPrefab(1).transform;
		Enemy enemy = Spawn(prefab, 0, -2);

		Shoot(0, -2);
		Host.Run(0.5f);

		Assert.True(enemy.IsDead);
		Assert.Equal(1, global.kills);
		// goldEarned counts the kill's reward of 5, shown in the floating text. The tapped coin's
		// 3 goes straight into PlayerPrefs "gold", not into goldEarned.
		Assert.Equal(5, global.goldEarned);
		Assert.Equal(1, PlayerPrefs.GetInt("Bandit.killed"));
		Assert.Equal("5", GameObject.Find("FloatingText").GetComponent<TextMesh>().text);
		GameObject coin = GameObject.Find("Coin");
		Tap(coin.transform.position.x, coin.transform.position.y);
		Assert.Equal(3, PlayerPrefs.GetFloat("gold"));
		Host.Run(3);
		Assert.Null(GameObject.Find("Coin"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void WhenTheLastWaveIsClearedTheEndWindowOpensTheNavigationWindow()
	{
		Level();
		// Two bandits with 10 hp each, 0.5 s apart on one line. By 1.5 s both are children of
		// SpawnControl, and one arrow kills each.
		GameObject spawn = Waves(new WaveSpawner { totalCreatures = 2, prototypes = new[] { EnemyPrefab("Bandit", 10).transform }, lineCount = 1, spawnDelay = 0.5f, sequence = new SequenceFragment[0] });

		Host.Run(1.5f);
		Assert.Equal(2, spawn.transform.childCount);
		Shoot(0, -2);
		Shoot(0, -2);
		Host.Run(5);

		// No enemy is left under SpawnControl, the end window's navigation opens, and the state
		// becomes Ended.
		Assert.Equal(0, spawn.transform.childCount);
		Assert.True(GameObject.Find("EndWindow").transform.Find("NavigationWindow").gameObject.activeSelf);
		Assert.Equal(GameState.Ended, global.state);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheEndPressScoresAFirstWinAndCountsUpGoldShotsHitsAndAccuracy()
	{
		Level();
		global.goldEarned = 10;
		global.shotsCount = 4;
		// 3 hits out of 4 shots give 75% accuracy, which becomes both the label and
		// "Level1.score".
		global.succsessShotsCount = 3;
		Host.Frame();

		GameObject.Find("EndWindowActivator").GetComponent<Button>().Press();
		Host.Run(5);

		Assert.Equal(1, PlayerPrefs.GetInt("Level1.stars"));
		Assert.Equal(0, PlayerPrefs.GetInt("Level2.locked"));
		Assert.Equal("Level2", PlayerPrefs.GetString("Section[1].progress"));
		Assert.Equal(1, PlayerPrefs.GetInt("SurvivalSeries"));
		// With no stars stored, this is a first win. The 30 is the 10 earned plus a level reward
		// of 20, which the replay test, paying only 10, does not get.
		Assert.Equal(30, PlayerPrefs.GetFloat("gold"));
		Assert.Equal(75, PlayerPrefs.GetFloat("Level1.score"));
		Assert.Equal("+30", Text("EndWindow/NavigationWindow/ds1/GoldLabel"));
		Assert.Equal("4", Text("EndWindow/NavigationWindow/ds2/Label1"));
		Assert.Equal("3", Text("EndWindow/NavigationWindow/ds2/Label2"));
		Assert.Equal("75%", Text("EndWindow/NavigationWindow/ds2/Label3"));
		// No earlier score was stored, so 75 is a new record and its animation shows.
		Assert.True(GameObject.Find("EndWindow/NavigationWindow/newRecordAnim").activeSelf);
		Assert.Equal("Victory!", Text("EndWindow/NavigationWindow/ds/ResultLabel"));
		Assert.Equal("Section1", GameObject.Find("EndWindow/NavigationWindow/ds/MapButton/Sprite").GetComponent<LoadLevel>().levelName);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TappingAWeaponSlotSwitchesTheHeroToThatWeaponWithItsLevelAndCharges()
	{
		Level();
		GameObject hunter = Host.Prefab("Hunter bow");
		Bow(hunter);
		Host.AddPrefab("Prefabs/Weapons/Hunter bow", hunter.transform);
		// The first slot holds the Hunter bow's resource path, which was registered just above,
		// and the other two are "empty".
		PlayerPrefs.SetString("EquippedWeapon", "Prefabs/Weapons/Hunter bow|empty|empty|");
		PlayerPrefs.SetInt("Hunter bow.charges", 5);
		PlayerPrefs.SetInt("Hunter bow.level", 1);
		GameObject gui = GameObject.Find("GUI");
		GameObject slot = Child(gui, "Weapons/WeaponSlot", -2, 4);
		slot.AddComponent<SpriteRenderer>();
		slot.AddComponent<BoxCollider2D>();
		slot.AddComponent<Button>();
		slot.AddComponent<ItemReference>();
		slot.AddComponent<EquipWeapon>();
		Child(gui, "WeaponSlot", -4, 4).AddComponent<ItemReference>();
		// A second slot already marked as equipped, so the tapped slot is not the only weapon slot
		// in the GUI.
		GameObject.Find("GUI/WeaponSlot").AddComponent<EquipWeapon>().equipped = true;
		GameObject.Find("GUI/Weapons").AddComponent<WeaponSelector>();
		Host.Frame();
		// After one frame, the slot's ItemReference resolves the path to the registered prefab.
		Assert.Equal(hunter.transform, slot.GetComponent<ItemReference>().item);

		Tap(-2, 4);
		Shoot(0, 3);
		Host.Frame();

		Assert.False(GameObject.Find("Hero/Weapon").transform.Find("Simple bow").gameObject.activeSelf);
		// "Hunter bow.level" of 1 selects the Bow helper's second level, so the arrow's minDamage
		// is 30, not the scene bow's 10.
		Assert.Equal(30, GameObject.Find("SimpleArrow").GetComponent<Charge>().minDamage);
		// One shot spends one of the 5 stored charges.
		Assert.Equal(4, PlayerPrefs.GetInt("Hunter bow.charges"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ATappedSkillSlotWithAnInstantChargeFiresItOnceThroughTheHeroAndKeepsTheBowsAmmo()
	{
		Level();
		GameObject fire = Host.Prefab("FireArrow");
		fire.AddComponent<Rigidbody2D>().gravityScale = 0;
		Charge charge = fire.AddComponent<Charge>();
		charge.isInstant = true;
		charge.maxCellsRange = 15;
		// The fire arrow is the bow's second charge. Tapping the skill slot at (-2, -4) fires it
		// directly.
		hero.GetComponentInChildren<Bow>().chargesSet = new[] { arrow, fire.transform };
		GameObject slot = new GameObject("SkillSlot");
		slot.transform.SetParent(GameObject.Find("GUI/WeaponSkills").transform);
		slot.transform.position = new Vector3(-2, -4, 0);
		Child(slot, "Image").AddComponent<SpriteRenderer>();
		Child(slot, "Selection").AddComponent<SpriteRenderer>();
		slot.AddComponent<EquipCharges>();
		slot.AddComponent<BoxCollider2D>();
		slot.AddComponent<Button>();
		Host.Run(0.5f);

		Tap(-2, -4);
		Host.Frame();

		Assert.NotNull(GameObject.Find("FireArrow"));
		// The instant charge is fired once, and the bow's chargePrototype afterwards is still the
		// plain arrow.
		Assert.Equal(arrow, hero.GetComponentInChildren<Bow>().chargePrototype);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ThePauseButtonPausesTheBattleWhenTheAppIsLeftAndResumeLetsItGoOn()
	{
		Level();
		GameObject window = new GameObject("PauseWindow");
		Child(window, "MapButton/Sprite").AddComponent<LoadLevel>();
		window.AddComponent<PauseWindow>();
		PauseObjects pauser = window.AddComponent<PauseObjects>();
		window.SetActive(false);
		GameObject button = new GameObject("PauseButton");
		button.AddComponent<Button>();
		button.AddComponent<EnableObject>().obj = window;
		MessageSender sender = button.AddComponent<MessageSender>();
		sender.objs = new[] { window };
		sender.message = "Pause";
		button.AddComponent<PauseGame>();
		GameObject waves = new GameObject("EnemyWaves");
		Enemy enemy = Spawn(EnemyPrefab("Bandit", 30), 3, -2);
		// The enemy is placed under EnemyWaves/1 with a WavesControl on the parent, so the pause
		// has a wave to freeze.
		enemy.transform.SetParent(Child(waves, "1").transform);
		waves.AddComponent<WavesControl>();
		Host.Run(0.5f);

		// Leaving the app is simulated by sending OnApplicationPause true to the button.
		button.SendMessage("OnApplicationPause", true);
		Host.Frame();
		Vector3 at = enemy.transform.position;
		Tap(0, 3);

		Assert.True(window.activeSelf);
		Assert.Equal(GameState.Paused, global.state);
		Assert.Equal("Section1", window.transform.Find("MapButton/Sprite").GetComponent<LoadLevel>().levelName);
		Assert.Null(GameObject.Find("SimpleArrow"));
		// While paused, a tap fires nothing and the enemy does not move. After UnPause, the same
		// tap fires and the enemy has walked left.
		Assert.Equal(at, enemy.transform.position);
		pauser.UnPause();
		Tap(0, 3);
		Assert.Equal(GameState.Running, global.state);
		Assert.NotNull(GameObject.Find("SimpleArrow"));
		Assert.True(enemy.transform.position.x < at.x);
		Assert.Empty(Host.errors);
	}

	// The hero's near-death event: below 30% hp it throws the BlastPotion and loads Level2 a second later.
	static void PotionEvent()
	{
		Host.AddScene("Level2", () => new GameObject("Level2 marker"));
		GameObject potion = Host.Prefab("BlastPotion");
		potion.AddComponent<SpriteRenderer>();
		potion.AddComponent<Charge>();
		PotionThrowEvent potionEvent = hero.gameObject.AddComponent<PotionThrowEvent>();
		// 75 damage leaves 25 of 100 hp, which is 25%, below the 30% trigger.
		potionEvent.hpPercentTrigger = 0.3f;
		potionEvent.item = potion.transform;
		potionEvent.levelName = "Level2";
		// timeToProceed 1 is why the tests run 1.1 s before checking the loaded level.
		potionEvent.timeToProceed = 1;
		Host.Frame();
	}

	[Fact]
	public void NearDeathThePotionEventKeepsTheHeroAliveScoresThrowsThePotionAndLoadsTheNextScene()
	{
		Level();
		PlayerPrefs.SetInt("BlastPotion.locked", 0);
		PlayerPrefs.SetInt("BlastPotion.count", 2);
		PotionEvent();

		hero.ReceiveDamage(75);
		Host.Frame();
		// The potion event keeps the hero alive instead of letting the 75 damage end the level, so
		// no EndWindowActivator appears. Level2 is unlocked and Level1 scored 2 stars.
		Assert.Equal(25000, hero.hp);
		Assert.Null(GameObject.Find("EndWindowActivator"));
		Assert.Equal(0, PlayerPrefs.GetInt("Level2.locked"));
		Assert.Equal(2, PlayerPrefs.GetInt("Level1.stars"));
		// The event waits, paused, until the game resumes it (the potion's tooltip or dialogue closed).
		hero.SendMessage("OnResume");
		Host.Frame();
		Assert.NotNull(GameObject.Find("BlastPotion"));
		Host.Run(1.1f);

		Assert.Equal("Level2", Application.loadedLevelName);
		// Throwing the potion spends one of the two.
		Assert.Equal(1, PlayerPrefs.GetInt("BlastPotion.count"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ThePotionEventThrowsNothingWhenTheUnlockTooltipClosesWithThePotionNeverUnlocked()
	{
		Level();
		// "BlastPotion.locked" is never set to 0 here, unlike the previous test, so the potion
		// counts as never unlocked.
		PotionEvent();
		hero.ReceiveDamage(75);
		Host.Frame();
		GameObject tooltip = new GameObject("UnlockTooltip");
		// The tooltip is found by its tag, not its name. Destroying it stands for closing it.
		tooltip.tag = "UnlockTooltip";
		Host.Frame();
		Object.DestroyImmediate(tooltip);
		Host.Frame();

		hero.SendMessage("OnResume");
		Host.Run(1.1f);

		Assert.Null(GameObject.Find("BlastPotion"));
		// Nothing is thrown and Level2 is never loaded, even after the 1 s wait has passed.
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void EndlessModeSpawnsEnemiesWithoutRewardOnlyFromSpawnersWhoseLevelHasStarsAndReusesTheKilledAsFast()
	{
		Level();
		GameObject endless = new GameObject("SpawnControl");
		endless.AddComponent<LayerMultiplier>();
		Enemy bandit = EnemyPrefab("Bandit", 30);
		// The Knight spawner needs Level3 to have stars, and none are set, so only the Bandit
		// spawner, with no level to complete, spawns its two.
		endless.AddComponent<EndlessSpawner>().spawners = new System.Collections.Generic.List<EnemyTypeSpawner> {
			new EnemyTypeSpawner { prototype = EnemyPrefab("Knight", 50).transform, spawnCount = 1, levelNameToComplete = "Level3",
				upgradesCollection = new System.Collections.Generic.List<EnemyParams>() },
			new EnemyTypeSpawner { prototype = bandit.transform, spawnCount = 2, levelNameToComplete = "", spawnDelay = 10,
				upgradesCollection = new System.Collections.Generic.List<EnemyParams>() } };

		Host.Frame();

		Assert.Equal(2, endless.transform.childCount);
		Enemy spawned = endless.transform.GetChild(0).GetComponent<Enemy>();
		Assert.Equal("Bandit", spawned.transform.name);
		// Enemies from the endless spawner bring no gold, but they keep the prefab's 30 hp.
		Assert.Equal(0, spawned.goldReward);
		Assert.Equal(30, spawned.GetMaxHp());
		// A killed one is reused at the next spawn, as fast as a fresh one.
		Host.Frame();
		float speed = spawned.speed;
		spawned.ReceiveDamage(30);
		// 10 s equals the bandit spawner's spawnDelay, so the killed bandit comes back from the
		// pool alive, at the speed it had before.
		Host.Run(10);
		Assert.False(spawned.IsDead);
		Assert.Equal(speed, spawned.speed, 5);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ACriticalPointHitAddsTheBonusDamageTimesTheSpecialMultiplierAndArmourWithoutPenetrationTakesNothing()
	{
		Level();
		Enemy prefab = EnemyPrefab("Bandit", 100);
		prefab.bonusDamage = 5;
		prefab.ai = false;
		GameObject head = Child(prefab.gameObject, "Sprite/Head", 0, 1.3f);
		head.tag = "CriticalPoint";
		head.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.4f);
		// The shield lies 1 unit left of the root, so a charge placed at (-1, -2) with the enemy
		// at (0, -2) touches the CharSupport collider. The head at (0, 1.3) puts its collider at
		// (0, -0.7).
		GameObject shield = Child(prefab.gameObject, "Sprite/Shield", -1, 0);
		shield.tag = "CharSupport";
		shield.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 1);
		arrow.gameObject.AddComponent<SpecialDamageMultiplier>().specialEnemies = new[] { new TransformFloat { key = prefab.transform, value = 3 } };
		Enemy enemy = Spawn(prefab, 0, -2);
		Host.Frame();

		((Transform)Object.Instantiate(arrow, new Vector3(-1, -2, 0), Quaternion.identity)).GetComponent<Charge>().IncreasePower(10);
		// The first arrow hits the shield without penetration and leaves hp at 100. The second is
		// placed on the head.
		Host.Frame();
		Assert.Equal(100, enemy.hp);
		((Transform)Object.Instantiate(arrow, new Vector3(0, -0.7f, 0), Quaternion.identity)).GetComponent<Charge>().IncreasePower(10);
		Host.Frame();

		// 10 times 3, plus the bonus 5 times (3 - 1), plus the bonus once more for the critical hit
		Assert.Equal(55, enemy.hp);
		// A critical hit's floating text is red.
		Assert.Equal(Color.red, GameObject.Find("FloatingText").GetComponent<TextMesh>().color);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ARangedEnemyStopsAfterItsAttackCellsAndShootsTheHeroThroughATemporaryBow()
	{
		Level();
		Enemy prefab = EnemyPrefab("Archer", 30);
		// Ranged with attackCellStart 2, so it stops two cells inside the screen instead of
		// walking to the hero line.
		prefab.attackType = AttackType.Ranged;
		prefab.attackCellStart = 2;
		Enemy archer = Spawn(prefab, 7, -2);

		Host.Run(4.5f);
		// Two cells of 128 px and the 136 px from the spawn point to the screen's right edge: 5.44 units.
		Assert.InRange(archer.transform.position.x, 1.5f, 1.6f);
		Assert.Equal(100, hero.hp);
		Host.Run(2);

		// From its stop it hits the hero once in 2 s for 10. Its shots are not the hero's, so
		// shotsCount stays 0.
		Assert.Equal(90, hero.hp);
		Assert.InRange(archer.transform.position.x, 1.5f, 1.6f);
		Assert.Equal(0, global.shotsCount);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ACriticalKillPaysTheBonusGoldWithItsOwnTextAndACoinDropsOnlyWithinItsChance()
	{
		Level();
		Enemy prefab = EnemyPrefab("Bandit", 10);
		prefab.bonusGold = 3;
		prefab.coinPrototype = CoinPrefab(0).transform;
		Enemy enemy = Spawn(prefab, 0, -2);
		Host.Frame();

		// The second argument marks the hit as critical. The 10 damage kills the 10 hp bandit.
		enemy.ReceiveDamage(10, true);

		// The kill's 5 plus bonusGold 3 gives 8, both in goldEarned and in the enemy's own
		// goldReward.
		Assert.Equal(8, global.goldEarned);
		Assert.Equal(8, enemy.goldReward);
		// The bonus gets its own text, "+3", taken from the pool's second child.
		Assert.Equal("+3", GameObject.Find("ObjectPool").transform.GetChild(1).GetComponent<TextMesh>().text);
		// A drop chance of 0 drops no coin.
		Assert.Null(GameObject.Find("Coin"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void WavesRunInOrderAndTheLastClearedWavePressesTheEndButton()
	{
		Level();
		GameObject progress = new GameObject("ProgressBar");
		GameObject waves = new GameObject("EnemyWaves");
		waves.AddComponent<WavesControl>().delay = 1;
		Enemy[] enemies = new Enemy[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject wave = Child(waves, (i + 1).ToString());
			wave.SetActive(false);
			// Each wave is a child named "1" or "2" holding one still bandit. Both waves start
			// inactive, and WavesControl activates them in order.
			enemies[i] = Spawn(EnemyPrefab("Bandit", 10), 2, -2);
			enemies[i].ai = false;
			enemies[i].transform.SetParent(wave.transform);
		}
		Host.Run(0.1f);
		Assert.True(enemies[0].gameObject.activeInHierarchy);
		Assert.False(enemies[1].gameObject.activeInHierarchy);

		enemies[0].ReceiveDamage(10);
		// After the first wave is cleared and 4.5 s have passed, the second wave is active, but
		// the level is not over yet.
		Host.Run(4.5f);
		Assert.True(enemies[1].gameObject.activeInHierarchy);
		Assert.False(GameObject.Find("EndWindow").transform.Find("NavigationWindow").gameObject.activeSelf);
		enemies[1].ReceiveDamage(10);
		Host.Run(4);

		// Clearing the last wave switches the waves object off and opens the navigation window.
		Assert.False(waves.activeSelf);
		Assert.True(GameObject.Find("EndWindow").transform.Find("NavigationWindow").gameObject.activeSelf);
		Assert.Empty(Host.errors);
	}

	[Theory]
	[InlineData(100, 3)]
	[InlineData(60, 2)]
	public void AReplayWinRaisesTheStarsByTheHpLeftAndPaysNoLevelReward(float hp, int stars)
	{
		Level();
		// One star is already stored, so this is a replay. With full hp it rises to 3 stars, at 60
		// hp to 2.
		PlayerPrefs.SetInt("Level1.stars", 1);
		global.goldEarned = 10;
		Host.Frame();
		hero.hp = hp;

		GameObject.Find("EndWindowActivator").GetComponent<Button>().Press();
		Host.Frame();

		Assert.Equal(stars, PlayerPrefs.GetInt("Level1.stars"));
		Assert.Equal(10, PlayerPrefs.GetFloat("gold"));
		// A replay pays only the 10 earned and no level reward, and leaves SurvivalSeries at 0.
		Assert.Equal(0, PlayerPrefs.GetInt("SurvivalSeries"));
	}

	[Fact]
	public void ALowerAccuracyKeepsTheRecordAndDoubleGoldDoublesThePay()
	{
		Level();
		PlayerPrefs.SetFloat("Level1.score", 80);
		// Gold is doubled: (10 earned + 20 first-win reward) × 2 = 60. The doubling is switched
		// off once paid.
		AdsPlayscape.Instance.SetGoldX2(true);
		global.shotsCount = 4;
		global.succsessShotsCount = 3;
		global.goldEarned = 10;
		Host.Frame();

		GameObject.Find("EndWindowActivator").GetComponent<Button>().Press();
		Host.Run(5);

		// 75% is below the stored 80, so the score stays 80 and no record animation shows.
		Assert.Equal(80, PlayerPrefs.GetFloat("Level1.score"));
		Assert.False(GameObject.Find("EndWindow/NavigationWindow").transform.Find("newRecordAnim").gameObject.activeSelf);
		Assert.Equal(60, PlayerPrefs.GetFloat("gold"));
		Assert.False(AdsPlayscape.Instance.IsGoldX2());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheDeadHerosConsumeWindowPausesTheWaveAndARestorePotionTappedThereBringsHimBackToWinTheLevel()
	{
		Level();
		PlayerPrefs.SetInt("RestorePotion.count", 1);
		Waves(new WaveSpawner { totalCreatures = 1, prototypes = new[] { EnemyPrefab("Bandit", 10).transform }, lineCount = 1, spawnDelay = 0.5f, sequence = new SequenceFragment[0] });
		Counting("OnPlayerDied");
		Host.Frame();
		// At 10 hp, one bandit hit of 10, as in the melee test, kills the hero.
		hero.hp = 10;

		Host.Run(15);
		Assert.True(hero.IsDead);
		Assert.Equal(1, PlayerPrefs.GetInt("OnPlayerDied.count"));
		Transform end = GameObject.Find("EndWindow").transform;
		Assert.True(end.Find("ConsumeWindow").gameObject.activeSelf);
		Assert.False(end.Find("NavigationWindow").gameObject.activeSelf);
		Enemy enemy = GameObject.Find("SpawnControl").GetComponentInChildren<Enemy>();
		Vector3 at = enemy.transform.position;
		Host.Run(0.5f);
		// While the consume window is open, the wave's enemy stays where it stood.
		Assert.Equal(at, enemy.transform.position);

		Scene.Tap(GameObject.Find("EndWindow/ConsumeWindow/UseButton"));
		Assert.Equal(100, hero.hp);
		// The restore potion brings the hero back to full hp and is spent.
		Assert.Equal(0, PlayerPrefs.GetInt("RestorePotion.count"));
		Assert.False(end.Find("ConsumeWindow").gameObject.activeSelf);
		// The revived hero's arrow kills the waiting bandit, and the level ends as a victory.
		Shoot(at.x, at.y);
		Host.Run(5);

		Assert.Equal(1, global.kills);
		Assert.True(end.Find("NavigationWindow").gameObject.activeSelf);
		Assert.Equal("Victory!", Text("EndWindow/NavigationWindow/ds/ResultLabel"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void WithNoRestorePotionLeftTheConsumeWindowsButtonSpendsNothingAndTheHeroStaysDead()
	{
		Level();
		Host.Frame();
		hero.ReceiveDamage(100);
		Host.Frame();

		// With no restore potion stored, the button still closes the window but spends nothing.
		// The hero stays dead, and a later shot fires nothing.
		Scene.Tap(GameObject.Find("EndWindow/ConsumeWindow/UseButton"));
		Shoot(0, 3);

		Assert.True(hero.IsDead);
		Assert.Equal(0, PlayerPrefs.GetInt("RestorePotion.count"));
		Assert.False(GameObject.Find("EndWindow").transform.Find("ConsumeWindow").gameObject.activeSelf);
		Assert.Null(GameObject.Find("SimpleArrow"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ACriticalHitWhereThePoolHoldsNoCriticalTextStillCountsTheHeadShot()
	{
		Level();
		ObjectPool pool = GameObject.Find("ObjectPool").GetComponent<ObjectPool>();
		// Removes every pool entry for the critical text, so a critical hit finds none to show.
		pool.pools = System.Array.FindAll(pool.pools, p => p.type != ObjType.CriticalShotText);
		Counting("OnHeadShot");
		Enemy enemy = Spawn(EnemyPrefab("Bandit", 30), 0, -2);
		Host.Frame();

		enemy.ReceiveDamage(10, true);

		// The critical hit still does its 10 damage and counts a head shot, without error.
		Assert.Equal(20, enemy.hp);
		Assert.Equal(1, PlayerPrefs.GetInt("OnHeadShot.count"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void WithTemporaryItemsAnEmptyWeaponSlotStarts()
	{
		Level();
		// With temporary items on, an empty EquipWeapon slot must start without error.
		global.useTempItems = true;
		GameObject slot = Child(GameObject.Find("GUI"), "WeaponSlot", -4, 4);
		slot.AddComponent<ItemReference>();
		slot.AddComponent<EquipWeapon>();

		Host.Frame();

		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AHeroWithoutAnAnimatorIsPausedAndResumed()
	{
		Level();
		// Removes the hero sprite's Animator, so pausing and resuming have to work without one.
		Object.DestroyImmediate(hero.transform.Find("Sprite").GetComponent<Animator>());
		PauseObjects pauser = new GameObject("PauseWindow").AddComponent<PauseObjects>();
		Host.Frame();

		pauser.Pause();
		pauser.UnPause();

		Assert.Equal(GameState.Running, global.state);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheConsumeWindowAskedForDuringAPauseOpensOnceAfterTheResume()
	{
		Level();
		Host.Frame();
		GameObject end = GameObject.Find("EndWindow");
		Transform consume = end.transform.Find("ConsumeWindow");
		// OnPause is sent before the hero dies. The consume window it asks for stays closed until
		// OnResume, then opens.
		end.SendMessage("OnPause");
		hero.ReceiveDamage(100);
		Host.Frame();
		Assert.False(consume.gameObject.activeSelf);
		end.SendMessage("OnResume");
		Host.Frame();
		Assert.True(consume.gameObject.activeSelf);

		Scene.Tap(GameObject.Find("EndWindow/ConsumeWindow/UseButton"));
		Host.Frame();

		// The use button closes it and it does not open a second time.
		Assert.False(consume.gameObject.activeSelf);
		Assert.Empty(Host.errors);
	}

	// The endless mode's spawner, reusing the pooled enemies of one prefab, a spawn each delay.
	static Enemy Endless(Enemy prefab, float delay)
	{
		GameObject endless = new GameObject("SpawnControl");
		endless.AddComponent<LayerMultiplier>();
		endless.AddComponent<EndlessSpawner>().spawners = new System.Collections.Generic.List<EnemyTypeSpawner> {
			new EnemyTypeSpawner { prototype = prefab.transform, spawnCount = 1, levelNameToComplete = "", spawnDelay = delay,
				upgradesCollection = new System.Collections.Generic.List<EnemyParams>() } };
		Host.Frame();
		// One frame lets the spawner place its single enemy, which becomes the first Enemy under
		// the spawner.
		return endless.GetComponentInChildren<Enemy>();
	}

	[Fact]
	public void AnEnemyPooledAtTheEndOfItsLifetimeLivesItAgainWhenReused()
	{
		Level();
		Enemy prefab = EnemyPrefab("Bandit", 10);
		// Not kept on screen and without AI, so the bandit only waits out its lifetime.
		prefab.screenLimit = false;
		prefab.ai = false;
		Enemy enemy = Endless(prefab, 125);

		Host.Run(121);
		// At 121 s its lifetime is over and it has been pooled as inactive. At 126 s the 125 s
		// spawn delay has passed and it is active again.
		Assert.False(enemy.gameObject.activeSelf);
		Host.Run(5);

		Assert.True(enemy.gameObject.activeSelf);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ARangedEnemyKilledAtItsAttackPointWalksInAgainWhenReused()
	{
		Level();
		Enemy prefab = EnemyPrefab("Archer", 30);
		prefab.attackType = AttackType.Ranged;
		prefab.attackCellStart = 2;
		// heavy enough that the killing hit hardly pushes it
		prefab.GetComponent<Rigidbody2D>().mass = 100;
		Enemy archer = Endless(prefab, 12);
		// After 7 s the archer stands at its attack point, where it is killed. At 12.1 s the 12 s
		// spawn delay has passed and it has been reused.
		Host.Run(7);
		archer.ReceiveDamage(30);
		Host.Run(5.1f);
		Assert.False(archer.IsDead);
		float x = archer.transform.position.x;

		Host.Run(1);

		// A reused archer walks in again, moving more than 0.5 units left in 1 s.
		Assert.True(archer.transform.position.x < x - 0.5f);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheProgressMarkerMovesWithTheCreaturesTheWavesHaveSpawned()
	{
		Level();
		GameObject bar = new GameObject("ProgressBar");
		// The marker starts at x = 4 and the end is at x = -4.
		ProgressWatcher marker = Child(bar, "Marker", 4, 4).AddComponent<ProgressWatcher>();
		marker.endPoint = Child(bar, "End", -4, 4).transform;
		Waves(new WaveSpawner { totalCreatures = 2, prototypes = new[] { EnemyPrefab("Bandit", 10).transform }, lineCount = 1, spawnDelay = 0.5f, sequence = new SequenceFragment[0] });

		Host.Run(1.5f);

		// Once both creatures of the wave have spawned, the marker has reached the end point at
		// -4.
		Assert.Equal(-4, marker.transform.position.x, 3);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ASlowShotAimedSteeplyDownAndLeftIsSpedUpAlongItsAim()
	{
		Level();
		// At attackSpeed 5, the arrow's velocity of about (-1.9, -6), length about 6.3, is faster
		// than the set speed of 5 along its aim.
		hero.GetComponentInChildren<Bow>().attackSpeed = 5;

		Shoot(-7.5f, -4.5f);
		Host.Frame();

		Vector2 velocity = GameObject.Find("SimpleArrow").GetComponent<Rigidbody2D>().velocity;
		Assert.Equal(-1.9f, velocity.x, 1);
		Assert.Equal(-6, velocity.y, 3);
	}

	[Fact]
	public void AnArrowStuckInAMirroredEnemyTakesTheMirroredAngle()
	{
		Level();
		Enemy prefab = EnemyPrefab("Bandit", 100);
		prefab.ai = false;
		GameObject head = Child(prefab.gameObject, "Sprite/Head", 0, 1.3f);
		// The head is mirrored in x.
		head.transform.localScale = new Vector3(-1, 1, 1);
		head.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.4f);
		Enemy enemy = Spawn(prefab, 0, -2);
		Host.Frame();

		// The arrow is placed on the head tilted -20 degrees.
		Transform shot = (Transform)Object.Instantiate(arrow, new Vector3(0, -0.7f, 0), Quaternion.Euler(0, 0, -20));
		Host.Frame();

		Assert.Equal(enemy.transform.Find("Sprite/Head"), shot.parent);
		// After sticking, its right vector has y = 0.342, which is sin 20°, so it points up where
		// the unmirrored tilt would give -0.342.
		Assert.Equal(0.342f, (shot.rotation * Vector3.right).y, 3);
	}
}
