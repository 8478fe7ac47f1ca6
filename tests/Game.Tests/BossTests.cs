/*
 * Checks the boss and special enemies of a level scene through assertions on position, hp, active
 * state and the hero's hp after fixed runs of simulated time. Prefab, BatPrefab, Particles and
 * VampirePrefab build detached prefabs, which each test passes to Spawn together with a start
 * position. Every test first calls Level and ends by checking that Host.errors is empty.
 */
using UnityEngine;
using Xunit;
using static BattleTests;
using static LevelScene;

/// <summary>
/// Job 4's special enemies in a level scene: the Vampire and its Bats, the lone Bat, the ArcherTower and the Pig.
/// </summary>
public class BossTests
{
	// An enemy prefab of the given kind: a slow walker of 5 damage.
	static T Prefab<T>(string name, float hp) where T : Enemy
	{
		// Every enemy built here starts from these values, so the hero's losses below are counted
		// in steps of 5.
		T enemy = EnemyBody<T>(name, hp);
		enemy.speed = 0.5f;
		enemy.damage = 5;
		return enemy;
	}

	/// <summary>
	/// The Bat is faster than the base prefab, flies within a radius of 10 and attacks with its
	/// speed multiplied by 3.
	/// </summary>
	static Bat BatPrefab()
	{
		Bat bat = Prefab<Bat>("Bat", 10);
		bat.speed = 1;
		// flyers' layer, which the hero line ignores
		bat.transform.Find("Sprite").gameObject.layer = 11;
		bat.movementType = MovementType.Flying;
		bat.flightRadius = 10;
		bat.attackStateSpeedFactor = 3;
		return bat;
	}

	static ParticleSystem Particles(string name)
	{
		return Host.Prefab(name).AddComponent<ParticleSystem>();
	}

	/// <summary>
	/// The Vampire needs an hpBar child with a PartTransparency, which the first test reads as the
	/// bar's fill, plus a bat prototype and two particle prototypes.
	/// </summary>
	static Vampire VampirePrefab(float hp)
	{
		Vampire vampire = Prefab<Vampire>("Vampire", hp);
		GameObject bar = Child(vampire.gameObject, "hpBar", 0, 1.2f);
		bar.AddComponent<SpriteRenderer>();
		bar.AddComponent<PartTransparency>();
		bar.AddComponent<HpWatcher>();
		vampire.teleportInterval = 1;
		vampire.teleportRange = 2;
		// The tests expect the split after two shots from 100 hp (hp 80), and a split with escape
		// once hp reaches 30.
		vampire.hpToTransmute = 20;
		vampire.hpToEscape = 30;
		vampire.batsCount = 3;
		// With 3 bats and a return count of 1, killing two bats leaves exactly one, and the first
		// test expects the Vampire to reform then.
		vampire.batsCountToReturn = 1;
		vampire.flyAnimationSpeed = 2;
		vampire.batPrototype = BatPrefab().transform;
		vampire.cloudAnimationPrototype = Particles("Cloud");
		vampire.teleportAnimationPrototype = Particles("Teleport");
		return vampire;
	}

	[Fact]
	public void TheVampireTeleportsSplitsIntoBatsWhenHitAndReformsWhenFewAreLeft()
	{
		Level();
		Vampire vampire = Spawn(VampirePrefab(100), 6, -2);
		GameObject bar = vampire.transform.Find("hpBar").gameObject;
		GameObject body = vampire.transform.Find("Sprite").gameObject;
		Host.Run(1.2f);
		// a second of walking, then a jump of teleportRange toward the hero line
		Assert.InRange(vampire.transform.position.x, 2.9f, 3.3f);

		Shoot(0, -2);
		Shoot(0, -2);
		Host.Run(0.5f);
		// While splitting, the hp bar hides and the body's collider is turned off, so further
		// shots pass through.
		Assert.Equal(80, vampire.hp);
		Assert.False(bar.activeSelf);
		Assert.False(body.GetComponent<BoxCollider2D>().enabled);
		Host.Run(1);
		Transform bats = vampire.transform.Find("Bats");
		Assert.Equal(3, bats.childCount);
		Assert.False(body.activeSelf);
		Assert.Equal(2, vampire.transform.position.y, 1);

		bats.GetChild(0).GetComponent<Bat>().ReceiveDamage(10);
		bats.GetChild(1).GetComponent<Bat>().ReceiveDamage(10);
		Host.Run(3);

		Assert.False(bats.GetChild(2).gameObject.activeSelf);
		Assert.True(body.activeSelf);
		Assert.True(bar.activeSelf);
		// The 0.8 matches 80 of 100 hp.
		Assert.Equal(0.8f, bar.GetComponent<PartTransparency>().percent, 3);
		Assert.True(body.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal(-2, vampire.transform.position.y, 1);
		Assert.Equal(80, vampire.hp);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AtEscapeHpTheVampireSplitsAndItsBatsFlyOffAndTheVampireIsGone()
	{
		Level();
		Vampire vampire = Spawn(VampirePrefab(40), 2, -2);
		// A long interval keeps teleports out of the way, so only the escape is observed.
		vampire.teleportInterval = 100;

		Shoot(0, -2);
		Host.Run(8);

		// One shot brings 40 down to 30, which is hpToEscape.
		Assert.Equal(30, vampire.hp);
		Assert.Equal(3, vampire.transform.Find("Bats").childCount);
		Assert.False(vampire.gameObject.activeSelf);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ABatDivesAtTheHeroAfterItsCooldownAndHitsIt()
	{
		Level();
		Spawn(BatPrefab(), 2, 2);

		Host.Run(0.9f);
		// No hit has landed yet before the first second ends, and the hit that follows takes away
		// the prefab's 5 damage.
		Assert.Equal(100, hero.hp);
		Host.Run(1.5f);

		Assert.Equal(95, hero.hp);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ABatSentToAssembleAtAPointWithASpeedFliesToIt()
	{
		Level();
		Bat bat = Spawn(BatPrefab(), 2, 2);
		Host.Frame();

		// OnAssemble takes the target point and a speed packed in an object array; the bat must
		// still be on its way after a second.
		bat.SendMessage("OnAssemble", new object[] { new Vector2(6, 2), 0.01f });
		Host.Run(1);

		Assert.True(bat.gameObject.activeSelf);
		Assert.InRange(bat.transform.position.x, 2.5f, 3.5f);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AFlyingEnemyKeepsItsCourseUntilItReachesItsWaypoint()
	{
		Level();
		Enemy crow = Prefab<Enemy>("Crow", 10);
		crow.movementType = MovementType.Flying;
		crow.flightRadius = 10;
		crow = Spawn(crow, 2, 2);
		Rigidbody2D body = crow.GetComponent<Rigidbody2D>();
		Host.Run(0.1f);

		// two seconds: a new course at each waypoint reached, not one a frame
		int turns = 0;
		// The velocity is sampled before each frame, and a turn is counted whenever a frame
		// changes it.
		for (int i = 0; i < 120; i++)
		{
			Vector2 velocity = body.velocity;
			Host.Frame();
			if (body.velocity != velocity)
				turns++;
		}
		Assert.InRange(turns, 1, 4);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AFlyingArchersShotsSpreadByItsDeflectionPercentAndHitTheHero()
	{
		Level();
		Enemy crow = Prefab<Enemy>("Crow", 10);
		crow.movementType = MovementType.Flying;
		crow.flightRadius = 10;
		crow.attackType = AttackType.Ranged;
		crow.attackDeflection = 10;
		Spawn(crow, 2, 2);

		Host.Run(3.5f);

		// 90 means two hits of 5 damage within 3.5 seconds.
		Assert.Equal(90, hero.hp);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheArcherTowerRaisesAnArcherShootsAVolleyLowersItAndShootsALongerVolleyNext()
	{
		Level();
		new GameObject("EnemyWaves");
		GameObject obj = new GameObject("ArcherTower");
		obj.transform.position = new Vector3(5, -2, 0);
		GameObject shield = Child(obj, "Shield");
		ArcherTower tower = obj.AddComponent<ArcherTower>();
		tower.prototype = Prefab<Enemy>("Archer", 10).transform;
		// Equal a and b bounds give fixed timings, so the phases run in a known order: the archer
		// is raised at 0.5 s and the first attack phase begins.
		tower.firstDeployTime = tower.firstAttackPhaseTime = new float2 { a = 0.5f, b = 0.5f };
		tower.deployTime = tower.attackPhaseTime = new float2 { a = 1, b = 1 };
		tower.attackDelay = new float2 { a = 0.2f, b = 0.2f };
		tower.attackCooldown = new float2 { a = 0.3f, b = 0.3f };
		// The first volley deals 2 × 5 = 10, leaving 90, and the next volley deals 3 × 5 = 15,
		// leaving 75.
		tower.levels = new[] { new ArcherTowerLevel { damage = 5, arrowsCount = 2 }, new ArcherTowerLevel { damage = 5, arrowsCount = 3 } };

		Host.Run(1.3f);
		Assert.Equal("Archer", obj.transform.Find("Archer").name);
		Assert.False(shield.activeSelf);
		Host.Run(1.7f);
		Assert.Equal(90, hero.hp);
		Host.Run(2);

		Assert.Equal(75, hero.hp);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AKilledPigReportsOneGhostHunted()
	{
		Level();
		Counting("OnGhostHunted");
		Enemy prefab = Prefab<Enemy>("Pig", 10);
		prefab.gameObject.AddComponent<Pig>().enemy = prefab;
		Enemy pig = Spawn(prefab, 0, -2);

		Shoot(0, -2);
		Host.Run(2);

		Assert.True(pig.IsDead);
		// The count is read back from the PlayerPrefs key for the event named in Counting.
		Assert.Equal(1, PlayerPrefs.GetInt("OnGhostHunted.count"));
		Assert.Empty(Host.errors);
	}
}
