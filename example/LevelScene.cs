/*
 * Builds the level scene entirely in code. Build first sets up the camera, the managers and a
 * Global with the level's names and reward. It then creates prefab assets for the arrow and the
 * floating text and hands them to the ObjectPool. After that come the GUI, the hero with bow and
 * quiver, a trigger line in front of him, a spawner with one wave of bandits, and the end-window
 * tree. Child is the shared helper, also used by Scenes: it walks or creates a slash-separated
 * path of children and places only the last one. GameObject.AddComponent wakes a component on an
 * active scene object at once, so anything such a component looks up in Awake must already have
 * been built before it is added.
 */
using UnityEngine;

/// <summary>
/// The first level's scene as the game's scene and prefab files hold it, built from the project's own components: the
/// Hero with his bow at the left, a wave of bandits walking in from the right at his line, the GUI and the end window.
/// </summary>
public static class LevelScene
{
	public static void Build()
	{
		// Scenes.Camera tags the camera MainCamera, which is what Camera.main finds when Program
		// turns world positions into tap points.
		Scenes.Camera();
		new GameObject("TouchHandler").AddComponent<TouchHandler>();
		new GameObject("fps").AddComponent<fps>();
		new GameObject("Localization").AddComponent<LocalizationManager>();
		// This Global belongs to the level and carries its name, the next level's name and a gold
		// reward of 20. Program later reads shot, hit and kill counts from this same object.
		Global global = new GameObject("global").AddComponent<Global>();
		global.currentLevelName = "Level 1";
		global.nextLevel = "Level2";
		global.goldReward = 20;

		// Host.Prefab marks the object as an asset, so the components added below get no Awake or
		// OnEnable and the object is skipped by Find. Only clones made from it enter the scene.
		GameObject arrowObj = Host.Prefab("SimpleArrow");
		arrowObj.AddComponent<SpriteRenderer>();
		// Gravity scale 0 keeps the arrow from falling under gravity.
		arrowObj.AddComponent<Rigidbody2D>().gravityScale = 0;
		BoxCollider2D box = arrowObj.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(0.6f, 0.2f);
		Charge arrow = arrowObj.AddComponent<Charge>();
		arrow.speed = 1;
		arrow.maxCellsRange = 15;
		arrow.enableStatistic = true;
		arrow.loadedCharge = new Sprite();

		GameObject text = Host.Prefab("FloatingText");
		text.AddComponent<TextMesh>();
		// Both text kinds share the one FloatingText prefab, each with a limit of 5. The arrow
		// entry sets no countLimit.
		new GameObject("ObjectPool").AddComponent<ObjectPool>().pools = new[] {
			new PoolQueue { type = ObjType.FloatingText, objPrototype = text, countLimit = 5 },
			new PoolQueue { type = ObjType.CriticalShotText, objPrototype = text, countLimit = 5 },
			new PoolQueue { type = ObjType.Arrow, objPrototype = arrowObj },
			new PoolQueue { type = ObjType.Bandit_1, objPrototype = text } };

		GameObject gui = new GameObject("GUI");
		Child(gui, "GoldDisplay", 7, 4).AddComponent<SpriteRenderer>();
		// Child finds the GoldDisplay created one step earlier by name and reuses it. GoldText is
		// placed at local (0, 0), and GoldDisplay stays at (7, 4). The TextMesh is added before
		// GoldDisplay, so it already exists when GoldDisplay wakes.
		Child(gui, "GoldDisplay/GoldText", 0, 0).AddComponent<TextMesh>().gameObject.AddComponent<GoldDisplay>();
		// Creates WeaponSkills at the GUI's origin and SkillSlot under it at local (-4, -4).
		GameObject slot = Child(gui, "WeaponSkills/SkillSlot", -4, -4);
		Child(slot, "Image", 0, 0).AddComponent<SpriteRenderer>();
		Child(slot, "Selection", 0, 0).AddComponent<SpriteRenderer>();
		// The slot and the bow below both point at the arrow prefab's own transform, not at a
		// clone.
		slot.AddComponent<EquipCharges>().chargePrototype = arrow.transform;
		Child(gui, "Charges", 0, 0).AddComponent<CurrentChargesDisplay>();

		GameObject hero = new GameObject("Hero");
		// The hero stands at (-7, -2), on the same y line as the spawner at (8, -2).
		hero.transform.position = new Vector3(-7, -2, 0);
		GameObject body = Child(hero, "Sprite", 0, 0);
		body.layer = 8;
		body.AddComponent<Animator>();
		body.AddComponent<BoxCollider2D>().size = new Vector2(1, 3);
		Child(hero, "Inventory", 0, 0);
		// Creates a Weapon holder at the hero's origin and the bow at local (0.5, 0.5), which is
		// (-6.5, -1.5) in world space.
		GameObject bowObj = Child(hero, "Weapon/Simple bow", 0.5f, 0.5f);
		bowObj.layer = 8;
		Bow bow = bowObj.AddComponent<Bow>();
		bow.levels = new[] { new WeaponLevel { minDamage = 8, maxDamage = 12 } };
		bow.cooldown = 0.5f;
		bow.attackSpeed = 15;
		bow.chargePrototype = arrow.transform;
		bow.chargesSet = new[] { arrow.transform };
		Quiver quiver = bowObj.AddComponent<Quiver>();
		// Chained assignment, so the quiver starts full: 3 of 3.
		quiver.maxAmmo = quiver.currentAmmo = 3;
		// Both reload fields get 0.5.
		quiver.reload = quiver.reloadDelay = 0.5f;
		Hero heroScript = hero.AddComponent<Hero>();
		heroScript.hp = 100;
		heroScript.enableFading = false;

		GameObject line = new GameObject("ReduceHeroHpEvent");
		// A trigger 1 wide and 6 high centred at x = -5.5, which is 1.5 to the right of the hero.
		// Its box spans x from -6 to -5 and y from -5 to 1.
		line.transform.position = new Vector3(-5.5f, -2, 0);
		BoxCollider2D lineBox = line.AddComponent<BoxCollider2D>();
		lineBox.isTrigger = true;
		lineBox.size = new Vector2(1, 6);
		line.AddComponent<Control>();
		line.AddComponent<ReduceHeroHp>().isMaterial = true;

		GameObject spawn = new GameObject("SpawnControl");
		spawn.transform.position = new Vector3(8, -2, 0);
		// One wave of four creatures, built from a single bandit prototype, on one line with a
		// spawn delay of 2. The sequence is an empty array rather than null.
		spawn.AddComponent<SpawnControl>().waves = new[] { new WaveSpawner {
			totalCreatures = 4, prototypes = new[] { Bandit() }, lineCount = 1, spawnDelay = 2, sequence = new SequenceFragment[0] } };
		spawn.AddComponent<CheckHP>();

		GameObject end = new GameObject("EndWindow");
		end.AddComponent<EndWindow>();
		GameObject nav = Child(end, "NavigationWindow", 0, 0);
		// The window is deactivated before its scripts are added. PauseObjects and
		// NavigationWindow therefore get no Awake until the window is activated.
		nav.SetActive(false);
		// Creates ds under the hidden window. The label loop below finds this ds and reuses it for
		// ResultLabel.
		Child(nav, "ds/MapButton/Sprite", 0, 0).AddComponent<LoadLevel>();
		foreach (string label in new[] { "ds/ResultLabel", "ds1/GoldLabel", "ds2/Label1", "ds2/Label2", "ds2/Label3" })
			Child(nav, label, 0, 0).AddComponent<TextMesh>();
		// Hidden right away, so the animation object stays inactive even when the window is shown.
		Child(nav, "newRecordAnim", 0, 0).SetActive(false);
		nav.AddComponent<PauseObjects>();
		nav.AddComponent<NavigationWindow>();
		GameObject consume = Child(end, "ConsumeWindow", 0, 0);
		consume.AddComponent<PauseObjects>();
		ConsumeWindow window = consume.AddComponent<ConsumeWindow>();
		// RestorePotion comes from its own prefab asset, so the window holds a component that
		// never woke.
		window.item = Host.Prefab("RestorePotion").AddComponent<RestorePotion>();
		GameObject use = Child(consume, "UseButton", 0, 0);
		use.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
		use.AddComponent<Button>();
		MessageSender useSender = use.AddComponent<MessageSender>();
		// The Use button's sender is given the consume window as its target and "Use" as its
		// message.
		useSender.objs = new[] { consume };
		useSender.message = "Use";
		// The consume window is still active when its scripts are added, so they get Awake and
		// OnEnable. Deactivating it here then sends them OnDisable.
		consume.SetActive(false);
		// The activator is a separate root object, not part of the EndWindow tree. Its sender
		// names end as its target and "Activate" as its message.
		GameObject activator = new GameObject("EndWindowActivator");
		activator.AddComponent<Button>();
		MessageSender sender = activator.AddComponent<MessageSender>();
		sender.objs = new[] { end };
		sender.message = "Activate";
	}

	// The bandit prefab: a body that walks left, "Sprite" with the Animator and collider, "hpBar"; back to the pool when gone.
	public static Transform Bandit()
	{
		// Each call creates a new, separate Bandit prefab. Build calls it once, for the wave.
		GameObject obj = Host.Prefab("Bandit");
		GameObject sprite = Child(obj, "Sprite", 0, 0);
		// The hp bar sits at local (0, 1.2) above the bandit's origin. The sprite stays at (0, 0).
		Child(obj, "hpBar", 0, 1.2f);
		sprite.AddComponent<SpriteRenderer>();
		sprite.AddComponent<Animator>();
		sprite.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
		// Gravity is off so the bandit does not fall.
		obj.AddComponent<Rigidbody2D>().gravityScale = 0;
		Enemy bandit = obj.AddComponent<Enemy>();
		bandit.hp = 20;
		bandit.speed = 1;
		bandit.goldReward = 5;
		bandit.damage = 10;
		bandit.attackCooldown = 1;
		bandit.attackAnimationDelay = 0.2f;
		bandit.returnToPool = true;
		bandit.type = ObjType.Bandit_1;
		return obj.transform;
	}

	// Children by path ("a/b"), made where missing; the last is placed at (x, y) in its parent.
	public static GameObject Child(GameObject parent, string path, float x = 0, float y = 0)
	{
		foreach (string name in path.Split('/'))
		{
			// Only a direct child with exactly this name matches, so each path segment goes down
			// one level. For example, "ds2/Label1" and then "ds2/Label2" share one ds2.
			Transform found = parent.transform.Find(name);
			// Uses Object's bool conversion, which is false for both a missing and a destroyed
			// transform.
			if (!found)
			{
				found = new GameObject(name).transform;
				found.SetParent(parent.transform);
				// Objects created along the way start at the parent's origin. One that already
				// exists keeps its position, because only the last object is moved.
				found.localPosition = Vector3.zero;
			}
			parent = found.gameObject;
		}
		// Even an existing object is moved: calling Child again with the default x and y puts it
		// back at (0, 0). This is why Scenes.Map sets a link's position after Child.
		parent.transform.localPosition = new Vector3(x, y, 0);
		return parent;
	}
}
