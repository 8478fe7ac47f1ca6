/*
 * Builds a small level scene from bare GameObjects and checks how items act once they are thrown
 * or dragged onto the field: potion blasts, burns, freezes, oil, poison clouds, arrow volleys and
 * knights. Each test first calls Level, which resets the Host and rebuilds the global object,
 * camera and sound. It then places enemies and an item made of the Potion parts. It drives time
 * with Host.Frame and Host.Run and asserts hp, speed and child objects. Potion, FirePotion,
 * CloudPotion and ItemButton build the item, while Throw and Drag are the two ways of putting it
 * into play.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static LevelScene;

/// <summary>
/// Status effects, equipped defences and traps, and items cast by dragging, on a level scene.
/// </summary>
public class EffectsTests
{
	/// <summary>
	/// Set again by every Scene call, so it always refers to the current scene's Global.
	/// </summary>
	internal static Global global;
	/// <summary>
	/// Parent of every enemy made by Enemy; Scene must run first, or SetParent has no transform to
	/// use.
	/// </summary>
	static GameObject enemies;

	/// <summary>
	/// The Host is reset before the scene is built, so no objects, errors or PlayerPrefs are left
	/// over from an earlier test.
	/// </summary>
	internal static void Level()
	{
		Host.Reset();
		Scene();
	}

	// The next level, loaded as the game loads it: the scene's objects go, PlayerPrefs stay.
	internal static void NextLevel(System.Action build)
	{
		// The builder is registered under the name before the load, so Scene and the caller's
		// build run inside the freshly loaded level.
		Host.AddScene("Level2", () => { Scene(); build(); });
		Application.LoadLevel("Level2");
	}

	static void Scene()
	{
		// Scene runs once per level, so each level gets a fresh Global and a fresh Enemies parent.
		global = new GameObject("global").AddComponent<Global>();
		Scenes.Camera();
		new GameObject("fps").AddComponent<fps>();
		new GameObject("GameSound").AddComponent<GameSound>();
		enemies = new GameObject("Enemies");
	}

	// An enemy standing at x on the ground line (y -2.8, where thrown items land), its collider on
	// "Sprite", on the enemies' layer 9.
	internal static Enemy Enemy(string name, float x, float hp)
	{
		// The enemy is on layer 9 both on its body and on its "Sprite" child, which holds the
		// collider that hits are tested against.
		GameObject body = new GameObject(name);
		body.layer = 9;
		body.transform.SetParent(enemies.transform);
		body.transform.position = new Vector3(x, -2.8f, 0);
		// Zero gravity keeps the body on the ground line at y -2.8 instead of letting it fall.
		body.AddComponent<Rigidbody2D>().gravityScale = 0;
		GameObject sprite = Child(body, "Sprite");
		sprite.layer = 9;
		sprite.AddComponent<Animator>();
		sprite.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
		Enemy enemy = body.AddComponent<Enemy>();
		enemy.hp = hp;
		enemy.speed = 1;
		// With ai off and speed 1 the enemy stays where it is placed, so distances such as 0, 1
		// and 5 hold for the whole test.
		enemy.ai = false;
		return enemy;
	}

	/// <summary>
	/// The burn is a child named "Ignite", which is the name Burning looks for.
	/// </summary>
	internal static IgniteDot Burn(GameObject parent)
	{
		IgniteDot burn = Child(parent, "Ignite").AddComponent<IgniteDot>();
		burn.type = DamageType.Fire;
		burn.period = 0.5f;
		// A single level of 5 damage per tick, ticking every 0.5 s for 1 s in all, so about two
		// ticks.
		burn.levels = new[] { new DamageOverTimeLevel { damagePerTick = 5, totalTime = 1 } };
		return burn;
	}

	/// <summary>
	/// An empty invulnerable list, so the freeze applies to every enemy unless a test sets the
	/// list.
	/// </summary>
	static ColdSnapEffect Freeze(GameObject parent, float time)
	{
		ColdSnapEffect freeze = Child(parent, "ColdSnap").AddComponent<ColdSnapEffect>();
		freeze.levels = new[] { new DurationLevel { totalTime = time } };
		freeze.invulnerableEnemies = new Transform[0];
		return freeze;
	}

	// A potion as its prefab holds it: an inactive "Explosion" (30 damage, one cell) whose inactive
	// "Effects" hold the effect it puts on the enemies it hits.
	static GameObject Potion(DamageType type, System.Action<GameObject> effect)
	{
		// Built on a Host prefab, so Throw can make copies of it with Object.Instantiate.
		GameObject potion = Host.Prefab("Potion");
		GameObject explosion = Child(potion, "Explosion");
		GameObject effects = Child(explosion, "Effects");
		effect(effects);
		// The effect is added while "Effects" is still active, and only then are "Effects" and
		// "Explosion" switched off.
		effects.SetActive(false);
		explosion.SetActive(false);
		ExplosionPhysicsForce blast = explosion.AddComponent<ExplosionPhysicsForce>();
		blast.type = type;
		blast.levels = new[] { new ExplosionLevel { explosionDamage = 30, cellRadius = 1 } };
		potion.AddComponent<SpriteRenderer>();
		potion.AddComponent<Rigidbody2D>().gravityScale = 0;
		BoxCollider2D collider = potion.AddComponent<BoxCollider2D>();
		collider.isTrigger = true;
		collider.size = new Vector2(0.5f, 0.5f);
		// maxCellsRange 100 gives the charge a range far beyond any distance used in these tests.
		Projectile charge = potion.AddComponent<Projectile>();
		charge.levels = new[] { new Level() };
		charge.maxCellsRange = 100;
		potion.AddComponent<ThrowableObj>();
		return potion;
	}

	static GameObject FirePotion()
	{
		// Fire blast with a burn in its "Effects": a direct hit takes 30, 100 → 70, then burns.
		return Potion(DamageType.Fire, effects => Burn(effects));
	}

	static void Throw(GameObject potion, float x)
	{
		// The copy appears on the ground line at x, where the enemies stand.
		Object.Instantiate(potion, new Vector3(x, -2.8f, 0), Quaternion.identity);
		// One frame is enough for the hit: the tests assert hp right after Throw.
		Host.Frame();
	}

	// The Hero on the left, its active weapon under "Weapon".
	internal static Hero Hero()
	{
		// A "GUI/WeaponSkills" object is created before the Hero component is added.
		Child(new GameObject("GUI"), "WeaponSkills");
		GameObject body = new GameObject("Hero");
		body.transform.position = new Vector3(-6, -2.8f, 0);
		Child(body, "Sprite").AddComponent<Animator>();
		// The active weapon sits at Hero/Weapon/Bow.
		Child(Child(body, "Weapon"), "Bow").AddComponent<SocketWeapon>().attackSpeed = 10;
		Hero hero = body.AddComponent<Hero>();
		hero.hp = 100;
		return hero;
	}

	// A potion panel button for the item, at the bottom of the screen.
	static GameObject ItemButton(GameObject item, int count)
	{
		// The stock is kept in PlayerPrefs under the item's name plus ".count", for example
		// "Potion.count", which the tests read back.
		PlayerPrefs.SetInt(item.name + ".count", count);
		GameObject button = new GameObject("ItemButton");
		button.transform.position = new Vector3(-4, -4.3f, 0);
		button.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
		DragAndDrop drag = button.AddComponent<DragAndDrop>();
		drag.useReservedListeners = true;
		// returnAtRelease sends the button back to (-4, -4.3) after a drag, which the drag test
		// asserts.
		drag.returnAtRelease = true;
		button.AddComponent<ItemReference>().item = item.transform;
		button.AddComponent<CastItem>();
		// A frame here lets the button's components start before any touch arrives.
		Host.Frame();
		return button;
	}

	static void Drag(GameObject button, float x, float y)
	{
		// Positions are given in world units and turned into screen points through the main
		// camera, which Scene set up.
		Vector2 to = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
		Host.Touch(TouchPhase.Began, Camera.main.WorldToScreenPoint(button.transform.position));
		Host.Frame();
		Host.Touch(TouchPhase.Moved, to);
		Host.Frame();
		Host.Touch(TouchPhase.Ended, to);
		Host.Frame();
		// After Ended a second frame runs, so whatever the release starts has a frame to act on.
		Host.Frame();
	}

	static bool Burning(Enemy enemy)
	{
		// Burning means an "Ignite" child is present, so a burn that has ended or was never put on
		// reads as false.
		return enemy.transform.FindChild("Ignite") != null;
	}

	[Fact]
	public void APotionHitExplodesDamagingAndBurningTheEnemiesInRangeLessTheirResistance()
	{
		Level();
		Enemy hit = Enemy("Orc", 0, 100);
		Enemy near = Enemy("Troll", 1, 100);
		Enemy far = Enemy("Goblin", 5, 100);
		// Halves the Troll's fire damage: 30 → 15, so 100 → 85.
		Resist resist = Child(near.gameObject, "Resist").AddComponent<Resist>();
		resist.type = DamageType.Fire;
		resist.value = 0.5f;
		Host.Frame();

		Throw(FirePotion(), 0);

		Assert.Equal(70, hit.hp);
		Assert.Equal(85, near.hp);
		// The Goblin stands at x 5, beyond the one-cell blast, so it keeps its 100.
		Assert.Equal(100, far.hp);
		Assert.True(Burning(hit) && Burning(near) && !Burning(far));
		// A single blast makes a single vibration.
		Assert.Equal(1, Handheld.vibrations);
		Host.Run(1);
		// The burn keeps ticking after the blast, pushing hp below the blast result.
		Assert.True(hit.hp < 70 && near.hp < 85);
		Host.Run(3);
		// After 4 s in all the 1 s burns are gone.
		Assert.False(Burning(hit) || Burning(near));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ASingleTargetBlastHitsOnlyTheNearestAndOneAgainstFlyersKillsThemAnywhereNear()
	{
		Level();
		Enemy hit = Enemy("Orc", 0, 100);
		Enemy near = Enemy("Troll", 1, 100);
		Enemy flyer = Enemy("Bat", 6, 100);
		flyer.movementType = MovementType.Flying;
		GameObject potion = Potion(DamageType.Physic, effects => { });
		ExplosionPhysicsForce blast = potion.transform.FindChild("Explosion").GetComponent<ExplosionPhysicsForce>();
		// Single target: only the Orc at 0 is hit, and the Troll at 1 is spared although it is
		// within the radius. The flying Bat dies although it is at 6.
		blast.singleTarget = blast.destroyFlyingUnits = true;
		Host.Frame();

		Throw(potion, 0);

		Assert.Equal(70, hit.hp);
		Assert.Equal(100, near.hp);
		Assert.True(flyer.IsDead);
	}

	[Fact]
	public void TheBurnSpreadsToOiledNeighboursOnlyAndTheOilAddsItsBonus()
	{
		Level();
		Enemy hit = Enemy("Orc", 0, 100);
		Enemy oiled = Enemy("Goblin", 5, 100);
		Enemy clean = Enemy("Troll", -5, 100);
		Oil oil = Child(oiled.gameObject, "Oil").AddComponent<Oil>();
		// Oil lasts 10 s and adds 5 fire damage and 1 s to a burn.
		oil.levels = new[] { new OilLevel { totalTime = 10, bonusFireDamage = 5, bonusTime = 1 } };
		oil.unholyEnemies = new Transform[0];
		Host.Frame();

		Throw(FirePotion(), 0);
		Host.Frame();

		Assert.True(Burning(oiled) && !Burning(clean));
		// When the burn reaches the oiled enemy, its Oil child is removed.
		Assert.Null(oiled.transform.FindChild("Oil"));
		Host.Run(4);
		Assert.False(Burning(oiled));
		Assert.Equal(100, clean.hp);
		// The oiled Goblin took no blast, yet it ends more than 30 below the Orc, which took the
		// blast, so the oil's bonus burn outweighs the blast's 30.
		Assert.True(oiled.hp < hit.hp - 30);
	}

	[Fact]
	public void AParticleExplosionCopiesItsEffectsOntoTheEnemiesItsParticlesHitRefreshingNotStacking()
	{
		Level();
		Enemy enemy = Enemy("Orc", 0, 100);
		GameObject blast = new GameObject("Sparks");
		blast.AddComponent<ParticleSystem>().emissionRate = 10;
		blast.AddComponent<ParticleExplosion>();
		GameObject effects = Child(blast, "Effects");
		Freeze(effects, 1);
		effects.SetActive(false);
		Host.Frame();

		// The first hit is on the Sprite child and the second on the body, and both must land on
		// the same enemy.
		blast.SendMessage("OnParticleCollision", enemy.transform.FindChild("Sprite").gameObject);
		Host.Run(0.6f);
		blast.SendMessage("OnParticleCollision", enemy.gameObject);
		Host.Run(0.6f);

		// Hit at 0 s and again at 0.6 s with a 1 s freeze: at 1.2 s the first freeze would be
		// over, so a zero speed shows it was refreshed.
		Assert.Equal(0, enemy.speed);
		// Two children means "Sprite" plus a single "ColdSnap": the second hit did not add
		// another.
		Assert.Equal(2, enemy.transform.childCount);
		Host.Run(0.6f);
		// At 1.8 s, past the refreshed end at 1.6 s, the speed is back.
		Assert.NotEqual(0, enemy.speed);
	}

	[Fact]
	public void AFreezeStopsTheEnemyAndItsEndRestoresTheSpeedButSparesTheInvulnerable()
	{
		Level();
		Enemy frozen = Enemy("Orc", 0, 100);
		Enemy immune = Enemy("Ghost", 0.5f, 100);
		// With ai on the enemy walks, so the test can see whether its position changes.
		frozen.ai = true;
		Host.Frame();
		float speed = frozen.speed;
		// The Ghost at 0.5 is in the blast but listed as invulnerable, so its speed must not
		// change.
		GameObject potion = Potion(DamageType.Physic, effects => Freeze(effects, 2).invulnerableEnemies = new[] { immune.transform });

		Throw(potion, 0);
		Host.Frame();

		Assert.Equal(0, frozen.speed);
		Assert.True(frozen.Stoped);
		Assert.False(frozen.GetAnimator().enabled);
		Assert.Equal(speed, immune.speed);
		float x = frozen.transform.position.x;
		Host.Run(1);
		// While frozen the Orc does not move at all.
		Assert.Equal(x, frozen.transform.position.x);
		Host.Run(1.5f);
		Assert.Null(frozen.transform.FindChild("ColdSnap"));
		Assert.Equal(speed, frozen.speed);
		Assert.False(frozen.Stoped);
		Assert.True(frozen.GetAnimator().enabled);
		// After 2.5 s the 2 s freeze has ended and the Orc walks left again.
		Assert.True(frozen.transform.position.x < x);
	}

	// A potion whose inactive "AreaEffects" hold a poison cloud (4 a second for 3 s, halving the
	// speed, one cell), with the ground it lands on.
	static GameObject CloudPotion()
	{
		// A 30-wide ground under y -2.8 for the thrown potion to land on.
		GameObject ground = new GameObject("Ground");
		ground.transform.position = new Vector3(0, -3, 0);
		ground.AddComponent<BoxCollider2D>().size = new Vector2(30, 0.4f);
		GameObject potion = Potion(DamageType.Physic, effects => { });
		GameObject area = Child(potion, "AreaEffects");
		GameObject cloudObject = Child(area, "Cloud");
		// "AreaEffects" is switched off after its "Cloud" child is added, so the cloud is carried
		// inactive.
		area.SetActive(false);
		cloudObject.AddComponent<SpriteRenderer>();
		cloudObject.AddComponent<ParticleSystem>();
		cloudObject.AddComponent<SpriteSizing>();
		PoisonousCloud cloud = cloudObject.AddComponent<PoisonousCloud>();
		// slowFactor 2 halves the speed; 4 dps for 3 s adds up to 12 damage.
		cloud.levels = new[] { new PoisonousCloudLevel { dps = 4, time = 3, slowFactor = 2, cellRadius = 1 } };
		return potion;
	}

	[Fact]
	public void APoisonCloudSlowsAndDamagesWhoIsInsideUntilItFades()
	{
		Level();
		Enemy inside = Enemy("Orc", 0, 100);
		Enemy outside = Enemy("Troll", 4, 100);
		Host.Frame();
		float speed = inside.speed;

		// Thrown at 1.5, the cloud reaches the Orc at 0 but not the Troll at 4.
		Throw(CloudPotion(), 1.5f);
		Host.Run(0.1f);

		Assert.Equal(speed / 2, inside.speed);
		Assert.Equal(speed, outside.speed);
		Host.Run(2.5f);
		// The blast's 30 and then 3 s × 4 leave 100 − 30 − 12 = 58.
		Assert.Equal(70 - 3 * 4, inside.hp);
		Host.Run(1);
		Assert.Equal(speed, inside.speed);
		Assert.Equal(100, outside.hp);
		Host.Run(2);
		// By 6.1 s the cloud object itself is gone.
		Assert.Null(GameObject.Find("Cloud"));
	}

	[Fact]
	public void AnEnemyWalkingAwayGetsBackItsSpeedWhenTheCloudFades()
	{
		Level();
		Enemy enemy = Enemy("Orc", 0, 100);
		// The speed is read after the first frame, so the halving is checked against that value.
		enemy.speed = -1; // its speed after Start is above 0: it walks to the right
		Host.Frame();
		float speed = enemy.speed;

		Throw(CloudPotion(), 1.5f);
		Host.Run(0.1f);

		Assert.Equal(speed / 2, enemy.speed);
		Host.Run(3.5f);
		// The speed it had before the cloud comes back even though it walks away from it.
		Assert.Equal(speed, enemy.speed);
	}

	[Fact]
	public void AnItemDraggedOntoTheFieldIsSpentAndThrownFromAboveTheHeroOntoTheDropPoint()
	{
		Level();
		Hero();
		Enemy enemy = Enemy("Orc", 2, 100);
		GameObject button = ItemButton(FirePotion(), 2);

		Drag(button, 2, -2.8f);

		// One use is spent: 2 → 1.
		Assert.Equal(1, PlayerPrefs.GetInt("Potion.count"));
		Transform potion = GameObject.Find("Potion").transform;
		// The potion starts at the Hero's x, −6, and above the ground, then falls on the drop
		// point.
		Assert.Equal(-6, potion.position.x);
		Assert.True(potion.position.y > -2.8f);
		// The button has returned to where it was before the drag.
		Assert.Equal(new Vector3(-4, -4.3f, 0), button.transform.position);
		Host.Run(0.4f);
		// After 0.4 s the potion's sprite colour is white.
		Assert.Equal(Color.white, potion.GetComponent<SpriteRenderer>().color);
		Host.Run(0.6f);
		// By 1 s the potion has landed on the Orc at 2 and done at least the blast's 30.
		Assert.True(enemy.hp <= 70 && Burning(enemy));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void NothingIsSpentOrThrownOnAShortDragOrWithNoneLeft()
	{
		Level();
		Hero();
		GameObject button = ItemButton(FirePotion(), 1);
		// A drag of 0.2 units, from −4 to −3.8, spends nothing.
		Drag(button, -3.8f, -4.3f);
		Assert.Equal(1, PlayerPrefs.GetInt("Potion.count"));

		// With no stock the count stays 0 and no potion is made.
		PlayerPrefs.SetInt("Potion.count", 0);
		Drag(button, 2, -2.8f);
		Assert.Equal(0, PlayerPrefs.GetInt("Potion.count"));
		Assert.Null(GameObject.Find("Potion"));
	}

	[Fact]
	public void AnArrowVolleyRainsItsRowsOfArrowsFromAbove()
	{
		Level();
		Hero();
		GameObject volley = Host.Prefab("ArrowVolley");
		volley.AddComponent<SpriteRenderer>();
		volley.AddComponent<Rigidbody2D>();
		volley.AddComponent<BoxCollider2D>().isTrigger = true;
		Projectile arrow = volley.AddComponent<Projectile>();
		arrow.levels = new[] { new Level() };
		arrow.maxCellsRange = 100;
		arrow.speed = 1;
		volley.AddComponent<ArrowVolley>().levels = new[] { new VolleyLevel { minDamage = 10, maxDamage = 10, volleyColumns = 3, volleyRows = 4 } };
		GameObject button = ItemButton(volley, 1);
		// Where each arrow is first seen: in the sky, in the frame its row is released.
		Dictionary<Collider2D, float> starts = new Dictionary<Collider2D, float>();
		// Runs frames at 1/60 s and records the x of each Charge the first time it is seen above y
		// 0, in the sky.
		System.Action<float> run = seconds => {
			for (float t = 0; t < seconds; t += 1 / 60f)
			{
				Host.Frame();
				foreach (Collider2D shot in Physics2D.OverlapCircleAll(Vector2.zero, 100))
					if (shot.GetComponent<Charge>() && shot.transform.position.y > 0 && !starts.ContainsKey(shot))
						starts[shot] = shot.transform.position.x;
			}
		};

		Drag(button, 2, -2.8f);
		run(0.6f);

		int falling = 0;
		foreach (Collider2D shot in Physics2D.OverlapCircleAll(Vector2.zero, 100))
			if (shot.GetComponent<Charge>() && shot.GetComponent<Charge>().minDamage >= 10 && shot.transform.position.y > 0 && shot.GetComponent<Rigidbody2D>().velocity.y < 0)
				falling++;
		// After 0.6 s two of the four rows, 2 × 3 arrows, are above ground and falling.
		Assert.Equal(2 * 3, falling);
		run(1.5f);
		// In time every arrow, 4 rows × 3 columns = 12, has been seen in the sky.
		Assert.Equal(4 * 3, starts.Count);
		// The first-seen x values spread more than 4 units, so the arrows are not all released at
		// one point.
		Assert.True(starts.Values.Max() - starts.Values.Min() > 4);
		foreach (Collider2D shot in Physics2D.OverlapCircleAll(Vector2.zero, 100))
			Assert.False(shot.GetComponent<Charge>() && shot.GetComponent<Rigidbody2D>().velocity == Vector2.zero);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void KnightsHelpDropsItsBannerAndSendsKnightsThroughTheEnemiesUntilTheyAreGone()
	{
		Level();
		Hero();
		Enemy enemy = Enemy("Orc", 2, 20);
		enemy.damage = 5;
		GameObject banner = Host.Prefab("Banner");
		banner.AddComponent<SpriteRenderer>();
		banner.AddComponent<RelativePositioning>().destroyOnStart = false;
		GameObject knight = Host.Prefab("Knight");
		Child(knight, "Sprite").AddComponent<Animator>();
		knight.AddComponent<RelativePositioning>();
		BoxCollider2D collider = knight.AddComponent<BoxCollider2D>();
		collider.isTrigger = true;
		collider.size = new Vector2(1, 2);
		knight.AddComponent<Ally>().speed = 4;
		GameObject item = Host.Prefab("KnightsHelp");
		item.AddComponent<SpriteRenderer>();
		Projectile projectile = item.AddComponent<Projectile>();
		projectile.levels = new[] { new Level() };
		projectile.maxCellsRange = 100;
		KnightsHelp help = item.AddComponent<KnightsHelp>();
		// Two knights with 30 hp each, against an Orc with 20 hp that deals 5.
		help.levels = new[] { new KnightsLevel { knightHp = 30, knightsCount = 2 } };
		help.bannerPrototype = banner.AddComponent<FallingBanner>();
		help.knightPrototype = knight.transform;
		// knightsDistanceX is 10.
		help.knightsDistanceX = 10;
		GameObject button = ItemButton(item, 1);

		Drag(button, 2, -2.8f);
		Host.Run(1.5f);

		// After 1.5 s the banner's RelativePositioning y is 40.
		Assert.Equal(40, GameObject.Find("Banner").GetComponent<RelativePositioning>().y);
		Host.Run(2);
		Assert.True(enemy.IsDead);
		Host.Run(4);
		// Once the enemy is dead, the knights, the banner and the item all remove themselves.
		Assert.Null(GameObject.Find("Knight"));
		Assert.Null(GameObject.Find("Banner"));
		Assert.Null(GameObject.Find("KnightsHelp"));
		Assert.Empty(Host.errors);
	}
}
