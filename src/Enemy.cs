using UnityEngine;
using Achievements;

/// <summary>
/// Класс врага.
/// </summary>
public class Enemy : GameCharacter, IEnemy
{
	/// <summary>
	/// Имя врага.
	/// </summary>
	public string name;
	/// <summary>
	/// Награда в золоте за убийство.
	/// </summary>
	public float goldReward;
	/// <summary>
	/// Наносимый урон.
	/// </summary>
	public float damage;
	/// <summary>
	/// Тип атаки.
	/// </summary>
	public AttackType attackType;
	/// <summary>
	/// Тип перемещения.
	/// </summary>
	public MovementType movementType;

    /// <summary>
    /// Seconds between ranged shots; Reload copies it into the countdown. Melee attacks ignore it
    /// and use their own long countdown.
    /// </summary>
    public float attackCooldown;
    /// <summary>
    /// For flying enemies Start turns this from a percent into a fraction. ReleaseCharge uses it
    /// as a fraction of the target height.
    /// </summary>
    public float attackDeflection;
    public float flightRadius;

	/// <summary>
	/// Not read anywhere in this class.
	/// </summary>
	public bool heroHpEventStop = true;

	/// <summary>
	/// Если включено, то враг возвращается в пул после того как уходит за экран.
	/// </summary>
	public bool screenLimit = true;

	/// <summary>
	/// Префаб заряда.
	/// </summary>
	public Transform chargePrototype;
	/// <summary>
	/// Скорость полёта заряда.
	/// </summary>
	public float chargeSpeed;
	/// <summary>
	/// Процент от ширины экрана на котором враг начинает атаковать. В процентах от ширины экрана.
	/// </summary>
	public float attackCellStart;

	/// <summary>
	/// Умеет ли враг впадать в ярость при потере здоровья.
	/// </summary>
	public bool Chargeable;
	/// <summary>
	/// Доля хп, ниже которой враг впадает в ярость.
	/// </summary>
	public float hpToRage = 0.5f;
	/// <summary>
	/// Во сколько раз увеличивается скорость врага после зарядки.
	/// </summary>
	public float speedOnRage = 2;
	/// <summary>
	/// Not read anywhere in this class.
	/// </summary>
	public bool hpPotionProtection;
	/// <summary>
	/// Задержка анимации атаки в исключительных случаях по сравнению с анимацей самого персонажа.
	/// </summary>
	public float attackAnimationDelay;
	/// <summary>
	/// When a ground shooter stops to fire, it gets a LoopTranslate matching the background. This
	/// lets it drift with the scenery while standing still.
	/// </summary>
	public bool translateAtShooting;
	/// <summary>
	/// True keeps the shooter moving at alternateSpeed when it reaches its firing point. False
	/// stops it completely.
	/// </summary>
	public bool useAlternateSpeedAtShooting;
	public ObjType type;
	/// <summary>
	/// Показывать ли текст с полученными монетами.
	/// </summary>
	public bool showFloatingText = true;
	/// <summary>
	/// Включать ли достижения.
	/// </summary>
	public bool enableAchievments = true;
	/// <summary>
	/// Перемещается ли враг и атакует ли сам.
	/// </summary>
	public bool ai = true;
    /// <summary>
    /// Counts down only when screenLimit is off. At zero the enemy is pooled or deactivated,
    /// whether or not it is still alive; ReturnToPool sets it back.
    /// </summary>
    protected float lifeTime = 120; // Уничтожить врага по истечении времени жизни
    public bool dropItems = true;
    public Transform coinPrototype;

    protected float _attackCooldown;

    protected Vector3 waypoint;
    /// <summary>
    /// Distance to the waypoint on the previous frame. A larger distance now means the flight
    /// overshot the point.
    /// </summary>
    protected float waypointDistance;

    protected Animator animator;
    protected float cellSize;

	protected Global global;

	private float _damage;
	private float attackTimer;
	private bool isReloading;
	private Vector3 startPos;
	private float attackMinDistance;
	private float rememberedSpeed;
	private bool reachedAttackPoint;
	private float startSpeed;

	LoopTranslate loopTranslate;

	public bool IsReloading
	{
		get { return isReloading; }
	}

	public float RememberedSpeed
	{
		get { return rememberedSpeed; }
		set { rememberedSpeed = value; }
	}

	/// <summary>
	/// Останавливается ли враг. Используется для того, чтобы проверить нужно ли постоянно двигать врага в сторону героя. (потому что значение RememberedSpeed может не сохраниться и враг останется неподвижным)
	/// </summary>
	public bool Stoped { get; set; }

	/// <summary>
	/// Update calls Start itself while this is false. This covers objects whose Unity Start has not
	/// run yet.
	/// </summary>
	public bool started { get; set; }
	
	public Animator GetAnimator()
	{
		return animator;
	}
	
	public override void Start()
	{
		_damage = damage;
		// Needs an object named "global" with a Global component. Without it, this line and later
		// uses of global throw.
		global = GameObject.Find("global").GetComponent<Global>();
		base.Start();
		if (movementType == MovementType.Flying)
		{
			// The percent conversions run on every Start call. A pooled enemy whose Start runs
			// again would scale an already-scaled value a second time.
			flightRadius = Screen.width * (flightRadius / 100f);
			attackDeflection = attackDeflection / 100f;
		}

		if (transform.FindChild("Weapon"))
		{
			weapon = transform.FindChild("Weapon").GetComponent<Weapon>();
		}
		SetSpeed(speed);
		startPos = Camera.main.WorldToScreenPoint(transform.position);
		cellSize = Screen.width * (global.cellSize / 100f);
		// Screen distance to travel before firing: the configured cells plus the gap from the
		// spawn point to the right edge. Example: 800 px wide, cellSize 10 gives 80 px per cell;
		// attackCellStart 3 with a spawn at x=900 gives 240 + 100 = 340 px.
		attackMinDistance = cellSize * attackCellStart + Vector2.Distance(startPos, new Vector2(Screen.width, startPos.y));
		animator = transform.FindChild("Sprite").GetComponent<Animator>();
		// The animator is switched on after a random delay of up to 0.6 s. This keeps enemies
		// spawned together out of step.
		animator.enabled = false;
		Invoke("EnableAnimator", Random.Range(0f, 0.6f));
		startSpeed = speed;

		started = true;
	}
	
	protected override void Update()
	{
		if (!started)
		{
			Start();
		}
        if (!paused && global.state== GameState.Running)
        {
            base.Update();

            if (!screenLimit)
            {
                lifeTime -= Time.deltaTime;
                if (lifeTime <= 0)
                {
                    if (returnToPool)
                        ReturnToPool();
                    else
                        gameObject.SetActive(false);
                }
            }

            if (!IsDead && ai)
            {
                Move();

                if (movementType == MovementType.Ground)
                {
                    // Measured in screen pixels from the spawn point, so it compares directly with
                    // attackMinDistance.
                    float distance = Vector3.Distance(startPos, Camera.main.WorldToScreenPoint(transform.position));
                    if (!reachedAttackPoint)
                    {
                        // Only ranged ground enemies have an attack point. Melee ones keep walking
                        // and attack through MeleeAttack.
                        if (distance >= attackMinDistance && attackType == AttackType.Ranged)
                        {
                            reachedAttackPoint = true;

                            if (useAlternateSpeedAtShooting)
                            {
                                SetSpeed(alternateSpeed);
                            }
                            else
                            {
                                rememberedSpeed = 0;
                                speed = 0;
                                Stoped = true;
                            }

                            if (translateAtShooting)
                            {
                                GameObject background = GameObject.Find("Background");
                                if (background)
                                {
                                    LoopTranslate lt = background.GetComponent<LoopTranslate>();
                                    if (lt)
                                    {
                                        loopTranslate = gameObject.AddComponent<LoopTranslate>();
                                        loopTranslate.speed = lt.speed;
                                    }
                                }
                            }

                            // Once reachedAttackPoint is set, the else branch below calls Attack
                            // every frame. Reloading limits how often a shot actually fires.
                            Attack();
                        }
                        else
                        {
                            // Восстановить передвижение, если достигли лимита
                            if (speed == 0)
                                speed = rememberedSpeed;
                        }
                    }
                    else
                    {
                        Attack();
                    }
                }
                else
                {
                    if (attackType == AttackType.Ranged)
                    {
                        Attack();
                    }
                }
            }
            else
            {
                if (!stopAfterDeath)
                {
                    Move();
                }
            }

            if (isReloading)
            {
                // While reloading, damage is set back to its starting value once the countdown
                // reaches zero.
                _attackCooldown -= Time.deltaTime;
                if (_attackCooldown <= 0)
                {
                    damage = _damage;
                    isReloading = false;
                }
            }
        }

		// && binds tighter than ||, so this is (screenLimit && Stoped && alive) or dead or speed >
		// 0 or drifting. Any of these sends the enemy off once it passes 130% of the screen width.
		if (screenLimit && Stoped && !IsDead || IsDead || speed > 0 || loopTranslate)
		{
			if (Camera.main.WorldToScreenPoint(transform.position).x >= Screen.width * 1.3f)
			{
				if (returnToPool)
					ReturnToPool();
				else
					gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Настроить кол-во процентов от ширины эркана на котором враг начнёт атаковать
	/// </summary>
	/// <param name="attackCell">Attack cell.</param>
	private void SetAttackCellStart(float attackCell)
	{
		// Unlike Start, this does not add the spawn-to-edge distance.
		float cellSize = Screen.width * (global.cellSize / 100f);
		
		attackMinDistance = cellSize * attackCell;
	}

	/// <summary>
	/// Перезарядка
	/// </summary>
	public void Reload()
	{
		_attackCooldown = attackCooldown;
		isReloading = true;
	}

	/// <summary>
	/// "Смерть игрового объекта"
	/// </summary>
	public override void Die()
	{
		base.Die();

		if (criticalDeath)
		{
			// Adds the critical bonus to the reward stored on the enemy. ReturnToPool takes it
			// away again so a reused enemy starts with its base reward.
			goldReward += bonusGold;
		}

		global.kills++;

		// A dead enemy that keeps moving has its speed restored. Update then keeps calling Move
		// after death.
		if (!stopAfterDeath)
		{
			if (alternateSpeed == 0)
			{
				rememberedSpeed = startSpeed;
				speed = startSpeed;
			}
			else
				SetSpeed(alternateSpeed);
			StartTransport();
		}

		if (goldReward > 0 && showFloatingText)
		{
			Transform t = null;
			GameObject go = PoolControl.GetObject(ObjType.FloatingText);
			if (go)
			{
				t = go.transform;
				t.gameObject.SetActive(true);
			}
			else
				t = Instantiate(PoolControl.GetPrototypeLink(ObjType.FloatingText)).transform;

			t.GetComponent<TextMesh>().color = Color.white;

			if (criticalDeath && bonusGold != 0)
			{
				// With a critical bonus, two labels appear side by side: the base reward in white
				// on the left and the red "+bonus" on the right.
				t.GetComponent<TextMesh>().text = (goldReward - bonusGold).ToString();
				t.GetComponent<TextMesh>().anchor = TextAnchor.UpperRight;
				t.position = transform.position;
				t.Translate(-0.35f, 0, 0);

				Transform critical = null;
				GameObject go2 = PoolControl.GetObject(ObjType.FloatingText);
				if (go2 == null)
					go2 = Instantiate(PoolControl.GetPrototypeLink(ObjType.FloatingText));
				critical = go2.transform;
				if (!critical.gameObject.activeInHierarchy)
				{
					critical.gameObject.SetActive(true);
				}
				critical.GetComponent<TextMesh>().color = Color.red;
				critical.GetComponent<TextMesh>().text = "+" + bonusGold;
				critical.position = transform.position;
				critical.Translate(-0.35f, 0, 0);
				critical.GetComponent<TextMesh>().anchor = TextAnchor.UpperLeft;

			}
			else
			{
				t.GetComponent<TextMesh>().text = goldReward.ToString();
				t.GetComponent<TextMesh>().anchor = TextAnchor.UpperCenter;
				t.position = transform.position;
			}
		}

		// The kill counter is stored per object name. Pooled copies with the same name share one
		// counter.
		if (PlayerPrefs.HasKey(transform.name + ".killed"))
		{
			PlayerPrefs.SetInt(transform.name + ".killed", PlayerPrefs.GetInt(transform.name + ".killed") + 1);
		}
		else
		{
			PlayerPrefs.SetInt(transform.name + ".killed", 1);
		}

		if (transform.FindChild("hpBar"))
		{
			transform.FindChild("hpBar").gameObject.SetActive(false);
		}

		GameObject hero = GameObject.Find("Hero");

		global.goldEarned += goldReward;

		// global is already dereferenced above, so if it were missing this line would never be
		// reached.
		if (!global || global.dropGold)
		{
			if (coinPrototype)
			{
				float dropChanceAbs = coinPrototype.GetComponent<GetCoinButton>().chance;

				float random = Random.Range(0.0f, 1.0f);
				// The coin chance is a 0..1 fraction taken from the coin prototype. Example:
				// chance 0.25 drops a coin on about a quarter of kills.
				if (random >= 0.0f && random <= dropChanceAbs)
				{
	                Transform gold = Instantiate(coinPrototype);
	                gold.name = "Coin";
					gold.position = new Vector3(transform.position.x, transform.position.y, -2);
					
					Transform to = (GameObject.Find("GUI").transform.FindChild("GoldDisplay"));
					
					if (to)
					{
						Transform target = to.GetComponentInChildren<SpriteRenderer>().transform;
						gold.GetComponent<DropAnimationActivatable>().target = target;
					}
					
					GameObject background = GameObject.Find("Background");
					if (background)
					{
						LoopTranslate lt = background.GetComponent<LoopTranslate>();
						if (lt)
						{
							gold.gameObject.AddComponent<LoopTranslate>().speed = lt.speed;
						}
					}
				}
			}
		}

		GameObject environment = GameObject.Find("Environment");
		if (environment)
		{
			Transform background = environment.transform.FindChild("Background");
			if (background)
			{
				LoopTranslate lt = background.GetComponent<LoopTranslate>();
				EnemyPlatform ep = null;
				if (transform.parent)
					ep = transform.parent.GetComponent<EnemyPlatform>();
				// Corpses on an EnemyPlatform, or ones that already drift, get no extra
				// LoopTranslate.
				if (lt && !ep && !transform.GetComponent<LoopTranslate>())
				{
					loopTranslate = gameObject.AddComponent<LoopTranslate>();
					loopTranslate.speed = lt.speed;
				}
			}
		}
	}

	protected override void ReturnToPool()
	{
		base.ReturnToPool();
		// Resets the death state before the short delay in Release, so the object is reusable once
		// the pool takes it back.
		IsDead = false;

		animator.SetTrigger("SetDefault");
		animator.SetBool("isDying", false);

		if (criticalDeath)
		{
			criticalDeath = false;
			goldReward -= bonusGold;
		}

		rememberedSpeed = startSpeed;
		speed = startSpeed;
		hp = GetMaxHp();
		// A reused enemy lives its full lifetime again.
		lifeTime = 120;

		if (loopTranslate)
		{
			Destroy(loopTranslate);
		}

		// Deactivating and releasing to the pool wait 0.1 s, which lets the animator triggers
		// above take effect first.
		Invoke("Release", 0.1f);
	}

	/// <summary>
	/// Перемещение.
	/// </summary>
	public virtual void Move()
	{
		switch (movementType)
		{
			case MovementType.Ground:
				// Speed is negative after SetSpeed, yet the target point lies +10 on x.
				// MoveTowards with a negative step moves away from the target, so the enemy goes
				// left.
				if (rememberedSpeed != 0 && !Stoped)
				{
					// 50 - Коэффициент скорости
					int speedCoef = 50;
					// Example: speed -0.02, speedCoef 50, at 60 fps gives a step of about 0.0167
					// world units per frame.
					transform.position = Vector3.MoveTowards(transform.position, transform.position + new Vector3 (10, 0, 0), Time.deltaTime * speed * speedCoef);

					Vector2 pos = Camera.main.WorldToScreenPoint(transform.position);
					// Leaving 15% of the screen width past the left edge removes the enemy, but
					// only when screenLimit is on.
					if (pos.x / Screen.width < -0.15f && screenLimit)
					{
						if (returnToPool)
							ReturnToPool();
						else
							gameObject.SetActive(false);
					}
				}
				break;
			case MovementType.Flying:
				// 0.05 - Погрешность расстояния до точки маршрута
				if (Vector3.Distance(transform.position, waypoint) < 0.05f)
				{
					Fly();
				}
				else if (Vector3.Distance(transform.position, waypoint) > waypointDistance)
				{
					waypoint = transform.position;
				}
				waypointDistance = Vector3.Distance(transform.position, waypoint);
				break;
		}
	}

	/// <summary>
	/// Установить скорость.
	/// </summary>
	/// <param name="speed">Speed.</param>
	public void SetSpeed(float speed)
	{
		// speedCoef - коэффициент от ширины экрана
		speed *= Screen.width * (global.cellSize / 100f);
		// время, которое надо врагу, чтобы пройти 1 пиксель при таком значении speed при 60 кадрах в секунду
		Vector3 pos1 = Camera.main.ScreenToWorldPoint(Vector3.zero);
		Vector3 pos2 = Camera.main.ScreenToWorldPoint(Vector3.right);
		float dist = Vector3.Distance(pos1, pos2);
		// Read but not used; the formula below assumes 60 fps.
		float frames = GameObject.Find("fps").GetComponent<fps>().framesPerSecond;
		// -1! потому что enemy смотрит влево
		this.speed = speed * dist / 60f * -1.0f;
		rememberedSpeed = this.speed;
	}

	/// <summary>
	/// Атака.
	/// </summary>
	public override void Attack()
	{
		switch (attackType)
		{
			case AttackType.Ranged:
				// Ground shooters stop while firing unless an alternate firing speed is in use.
				if (movementType == MovementType.Ground && speed != 0 && !useAlternateSpeedAtShooting)
				{
					speed = 0;
				}
				if (!isReloading)
				{
					RangedAttack();
					Reload();
				}
				break;
			case AttackType.Melee:
				break;
		}
	}

	/// <summary>
	/// Полёт.
	/// </summary>
	protected virtual void Fly()
	{
		Vector3 screenPoint = Camera.main.WorldToScreenPoint(transform.position);
		float randomX = Random.Range(screenPoint.x - flightRadius, screenPoint.x + flightRadius);
		float randomY = Random.Range(screenPoint.y - flightRadius, screenPoint.y + flightRadius);
		
		if (randomX < Screen.width * 0.2f)
		{
			randomX = Screen.width * 0.2f;
		}
		else if (randomX > Screen.width * 0.75f)
		{
			randomX = Screen.width * 0.75f;
		}
		
		if (randomY < Screen.height * 0.6f)
		{
			randomY = Screen.height * 0.6f;
		}
		else if (randomY > Screen.height * 0.8f)
		{
			randomY = Screen.height *0.8f;
		}
		
		screenPoint = new Vector3(randomX, randomY, screenPoint.z);
		waypoint = Camera.main.ScreenToWorldPoint(screenPoint);
		transform.LookAt(waypoint);
		
		// LookAt turns the local z axis toward the waypoint, so a forward z velocity heads there.
		// The rotation is then cleared so the sprite stays upright.
		GetComponent<Rigidbody2D>().velocity = transform.TransformDirection(new Vector3(0, 0, Mathf.Abs(speed) * 100f));
		transform.rotation = new Quaternion (0f, 0f, 0f, 1f);
	}

	/// <summary>
	/// Дистанционная атака.
	/// </summary>
	public void RangedAttack()
	{
		animator.SetBool("isFired", true);
		
		// The first shot only plays the sit animation. Shooting starts on a later Attack, once
		// isSitting is set.
		if (!animator.GetBool("isSitting"))
		{
			animator.SetTrigger("Sit");
			animator.SetBool("isSitting", true);
		}
		else
		{			
			Fire();
		}
	}

	/// <summary>
	/// Создать заряд и отправить его в героя.
	/// </summary>
	public void Fire()
	{
		// The projectile comes out after attackAnimationDelay, which lines it up with the
		// animation.
		Invoke("ReleaseCharge", attackAnimationDelay);
		if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Fire"))
			animator.SetTrigger("Fire");
	}

	/// <summary>
	/// Получить некритический урон.
	/// </summary>
	/// <param name="damage">Damage.</param>
	public override void ReceiveDamage(float damage)
	{
		ReceiveDamage(damage, false);
	}

	/// <summary>
	/// Получить урон; при критическом уроне показать текст и отправить событие достижения.
	/// </summary>
	/// <param name="damage">Damage.</param>
	/// <param name="isCritical">If set to <c>true</c> is critical.</param>
	public override void ReceiveDamage(float damage, bool isCritical)
	{
		base.ReceiveDamage(damage, isCritical);
		if (isCritical)
		{
			if (showFloatingText)
			{
				Transform t = null;
				GameObject go = PoolControl.GetObject(ObjType.CriticalShotText);
				if (go)
				{
					t = go.transform;
					t.gameObject.SetActive(true);
					t.GetComponent<TextMesh>().color = Color.red;
					t.position = transform.position;
					t.Translate(-0.2f, 0.55f, 0);
				}
			}
			if (enableAchievments && AchievementsController.Instance != null)
			{
				AchievementsController.Instance.OnEvent("OnHeadShot", null);
			}
		}
		// Rage triggers once, only while still alive and below the hpToRage share of max hp.
		// Example: max 100, hpToRage 0.5, hp 40 triggers it.
		if (Chargeable && hp / GetMaxHp() < hpToRage && hp > 0)
		{
			Animator anim = GetComponentInChildren<Animator>();
			if(speed != 0)
            {
                anim.SetTrigger("isRunning");
				// A stopped enemy enrages without speeding up.
				speed *= speedOnRage;
            }
			anim.SetBool("isCharging", true);
			anim.SetBool("isAttackingMelee", false);
			anim.SetTrigger("onCharge");
			Invoke("OnCharge", 0.3f);
			Chargeable = false;
		}
	}

    private void OnCharge()
    {
        // After 0.3 s, the sprite children tagged "ChargeDestroy" lose their renderer, colliders
        // and children. The objects themselves remain.
        foreach (Transform t in transform.FindChild("Sprite"))
        {
            if (t.tag == "ChargeDestroy")
            {
                Destroy(t.GetComponent<SpriteRenderer>());
                foreach (Collider2D cl in t.GetComponents<Collider2D>())
                    Destroy(cl);
                foreach (Transform child in t)
                    Destroy(child.gameObject);
            }
        }
        Animator anim = GetComponentInChildren<Animator>();
        anim.SetBool("isCharging", false);
    }

    /// <summary>
    /// Нанести урон герою.
    /// </summary>
    private void DealDamage()
    {
        if (damage != 0)
        {
            Hero hero = GameObject.Find("Hero").GetComponent<Hero>();
            hero.ReceiveDamage(this.damage);
            Reload();
        }
    }

	/// <summary>
	/// Атаковать ближнюю дистанцию анимацией и перезарядить.
	/// </summary>
	public virtual void MeleeAttack()
	{
		if (!isReloading && !IsDead)
		{
			animator.SetTrigger("MeleeAttack");
			Invoke("DealDamage", attackAnimationDelay);
			isReloading = true;
			// The countdown is set very long so the cooldown cannot end early. DealDamage then
			// restarts it with the real attackCooldown.
			_attackCooldown = 99999;
		}
    }

	private void EnableAnimator()
	{
		if (animator)
		{
			animator.enabled = true;
		}
	}

	private void Release()
	{
		// Reset only now, as the enemy walks on until here: a reused one walks to its attack
		// point again.
		reachedAttackPoint = false;
		Stoped = false;
		gameObject.SetActive(false);
		PoolControl.ReleaseObject(type, gameObject);
	}

	private void ReleaseCharge()
	{
		Transform target = GameObject.Find("Hero").transform;
		if (target.GetComponent<Hero>().hp > 0)
		{
			// A temporary Bow is built only to fire one shot with this enemy's charge and damage,
			// then destroyed.
			GameObject gun = new GameObject();
			gun.transform.parent = this.transform;

			Bow bow = gun.AddComponent<Bow>();
			bow.chargePrototype = chargePrototype;
			bow.chargePower = 1;
			bow.attackSpeed = chargeSpeed;
			WeaponLevel level = new WeaponLevel();
			level.minDamage = _damage;
			level.maxDamage = _damage;
			bow.levels = new WeaponLevel[] { level };

			gun.transform.position = transform.FindChild("Weapon").position;

			float x = target.position.x;
			
			float y = Camera.main.WorldToScreenPoint(target.position).y;
			
			// Aims 10% of the screen height above the hero.
			y += Screen.height * 0.1f;
			
			y = Camera.main.ScreenToWorldPoint(new Vector3(0, y, 0)).y;
			
			// Deflection is a fraction of the y value. Near y=0 there is almost no spread, and it
			// grows with distance from zero.
			y = Random.Range(y - y * attackDeflection, y + y * attackDeflection);
			
			bow.Fire(gun.transform, new Vector3(x, y), 11);
			
			Destroy(gun);
		}
	}

	public void SetPaused(bool value)
	{
		paused = value;
	}

	public void StopTransport()
	{
		Animator anim = null;
		foreach (Animator a in transform.GetComponentsInChildren<Animator>())
		{
			if (a.transform.parent && a.transform.parent.tag == "Transport")
			{
				anim = a;
				break;
			}
		}
		if (anim != null)
		{
			anim.SetTrigger("Stop");
		}
	}

	public void StartTransport()
	{
		Animator anim = null;
		foreach (Animator a in transform.GetComponentsInChildren<Animator>())
		{
			if (a.transform.parent && a.transform.parent.tag == "Transport")
			{
				anim = a;
				break;
			}
		}
		if (anim != null)
		{
			anim.SetTrigger("Start");
		}
	}

	public float GetStartSpeed()
	{
		return startSpeed;
	}
}
