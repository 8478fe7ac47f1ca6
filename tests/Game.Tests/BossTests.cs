using UnityEngine;
using Xunit;

/// <summary>
/// Job 4's special enemies in a level scene: the Vampire and its Bats, the lone Bat, the ArcherTower and the Pig.
/// </summary>
public class BossTests
{
	static Hero hero;
	static Transform arrow;

	// The level scene: camera, input, "global", the pool, the Hero with a bow of 10 damage and the hero line.
	static void Level()
	{
		Host.Reset();
		Host.AddScene("Level1", BuildLevel);
		Application.LoadLevel("Level1");
	}

	static void BuildLevel()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>().orthographicSize = 5;
		new GameObject("TouchHandler").AddComponent<TouchHandler>();
		new GameObject("fps").AddComponent<fps>();
		new GameObject("global").AddComponent<Global>();

		GameObject a = Host.Prefab("SimpleArrow");
		a.AddComponent<SpriteRenderer>();
		a.AddComponent<Rigidbody2D>().gravityScale = 0;
		BoxCollider2D box = a.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(0.6f, 0.2f);
		Charge charge = a.AddComponent<Charge>();
		charge.speed = 1;
		charge.maxCellsRange = 15;
		charge.loadedCharge = new Sprite();
		arrow = a.transform;
		GameObject text = Host.Prefab("FloatingText");
		text.AddComponent<TextMesh>();
		new GameObject("ObjectPool").AddComponent<ObjectPool>().pools = new[] {
			new PoolQueue { type = ObjType.FloatingText, objPrototype = text, countLimit = 2 },
			new PoolQueue { type = ObjType.Arrow, objPrototype = a } };
		GameObject slot = Child(new GameObject("GUI"), "WeaponSkills/SkillSlot");
		Child(slot, "Image").AddComponent<SpriteRenderer>();
		Child(slot, "Selection").AddComponent<SpriteRenderer>();
		slot.AddComponent<EquipCharges>().chargePrototype = arrow;

		GameObject h = new GameObject("Hero");
		h.transform.position = new Vector3(-7, -2, 0);
		GameObject body = Child(h, "Sprite");
		body.layer = 8;
		body.AddComponent<Animator>();
		body.AddComponent<BoxCollider2D>().size = new Vector2(1, 3);
		Child(h, "Inventory");
		GameObject weapon = Child(h, "Weapon/Simple bow", 0.5f, 0.5f);
		weapon.layer = 8;
		Bow bow = weapon.AddComponent<Bow>();
		bow.levels = new[] { new WeaponLevel { minDamage = 10, maxDamage = 10 } };
		bow.cooldown = 0.5f;
		bow.attackSpeed = 15;
		bow.chargePrototype = arrow;
		bow.chargesSet = new[] { arrow };
		Quiver quiver = weapon.AddComponent<Quiver>();
		quiver.maxAmmo = quiver.currentAmmo = 3;
		quiver.reload = quiver.reloadDelay = 0.5f;
		hero = h.AddComponent<Hero>();
		hero.hp = 100;

		GameObject line = new GameObject("ReduceHeroHpEvent");
		line.transform.position = new Vector3(-5.5f, -2, 0);
		BoxCollider2D lineBox = line.AddComponent<BoxCollider2D>();
		lineBox.isTrigger = true;
		lineBox.size = new Vector2(1, 6);
		line.AddComponent<Control>();
		line.AddComponent<ReduceHeroHp>().isMaterial = true;
	}

	// An enemy prefab of the given kind: "Sprite" with the Animator and collider, "Weapon", the body.
	static T Prefab<T>(string name, float hp) where T : Enemy
	{
		GameObject obj = Host.Prefab(name);
		GameObject sprite = Child(obj, "Sprite");
		Child(obj, "Weapon");
		sprite.AddComponent<SpriteRenderer>();
		sprite.AddComponent<Animator>();
		sprite.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
		obj.AddComponent<Rigidbody2D>().gravityScale = 0;
		T enemy = obj.AddComponent<T>();
		enemy.hp = hp;
		enemy.speed = 0.5f;
		enemy.damage = 5;
		enemy.attackCooldown = 1;
		enemy.chargePrototype = arrow;
		enemy.chargeSpeed = 10;
		return enemy;
	}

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

	// As the spawners place an enemy: a copy named after its prefab.
	static T Spawn<T>(T prefab, float x, float y) where T : Component
	{
		Transform enemy = (Transform)Object.Instantiate(prefab.transform, new Vector3(x, y, 0), Quaternion.identity);
		enemy.name = prefab.transform.name;
		return enemy.GetComponent<T>();
	}

	static GameObject Child(GameObject parent, string path, float x = 0, float y = 0)
	{
		foreach (string name in path.Split('/'))
		{
			Transform found = parent.transform.Find(name);
			if (!found)
			{
				found = new GameObject(name).transform;
				found.SetParent(parent.transform);
				found.localPosition = Vector3.zero;
			}
			parent = found.gameObject;
		}
		if (x != 0 || y != 0)
			parent.transform.localPosition = new Vector3(x, y, 0);
		return parent;
	}

	// Waits out the bow's cooldown, then taps there.
	static void Shoot(float x, float y)
	{
		Host.Run(0.5f);
		Vector2 point = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
		Host.Touch(TouchPhase.Began, point);
		Host.Frame();
		Host.Touch(TouchPhase.Ended, point);
		Host.Frame();
	}

	static Vampire VampirePrefab(float hp)
	{
		Vampire vampire = Prefab<Vampire>("Vampire", hp);
		GameObject bar = Child(vampire.gameObject, "hpBar", 0, 1.2f);
		bar.AddComponent<SpriteRenderer>();
		bar.AddComponent<PartTransparency>();
		bar.AddComponent<HpWatcher>();
		vampire.teleportInterval = 1;
		vampire.teleportRange = 2;
		vampire.hpToTransmute = 20;
		vampire.hpToEscape = 30;
		vampire.batsCount = 3;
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
		vampire.teleportInterval = 100;

		Shoot(0, -2);
		Host.Run(8);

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
		Assert.Equal(100, hero.hp);
		Host.Run(1.5f);

		Assert.Equal(95, hero.hp);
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
		tower.firstDeployTime = tower.firstAttackPhaseTime = new float2 { a = 0.5f, b = 0.5f };
		tower.deployTime = tower.attackPhaseTime = new float2 { a = 1, b = 1 };
		tower.attackDelay = new float2 { a = 0.2f, b = 0.2f };
		tower.attackCooldown = new float2 { a = 0.3f, b = 0.3f };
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
		GameObject achievements = new GameObject("Achievements");
		Achievements.CounterAchievement counter = achievements.AddComponent<Achievements.CounterAchievement>();
		counter.Id = counter.countedEvent = "OnGhostHunted";
		counter.levels = new[] { new Achievements.AchievementLevel { goal = 10 } };
		achievements.AddComponent<Achievements.AchievementsController>();
		Enemy prefab = Prefab<Enemy>("Pig", 10);
		prefab.gameObject.AddComponent<Pig>().enemy = prefab;
		Enemy pig = Spawn(prefab, 0, -2);

		Shoot(0, -2);
		Host.Run(2);

		Assert.True(pig.IsDead);
		Assert.Equal(1, PlayerPrefs.GetInt("OnGhostHunted.count"));
		Assert.Empty(Host.errors);
	}
}
