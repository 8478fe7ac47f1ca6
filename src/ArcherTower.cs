/*
 * Runs a tower that spawns a clone of prototype as a seated child archer and drives it through
 * timed cycles. After a random deploy wait the archer appears. After an attack-phase wait the
 * shield hides and the archer stands. After an attack delay it fires arrowsCount shots spaced by
 * random cooldowns, then sits and moves up a level. FixedUpdate advances these timers through
 * ProcessTime, while Update follows the global game state for pausing and, once the archer's
 * object goes inactive, clears it and resets to level 0 so a fresh one deploys later.
 */
using UnityEngine;
using System;

public class ArcherTower : MonoBehaviour {

	public Transform prototype;
	public Transform instance;
	/// <summary>
	/// Each float2 gives a random range from a to b, drawn with Random.Range whenever the matching
	/// timer is reset.
	/// </summary>
	public float2 firstDeployTime;
	public float2 deployTime;
	public float2 firstAttackPhaseTime;
	public float2 attackPhaseTime;
	public float2 attackDelay;
	public float2 attackCooldown;

	/// <summary>
	/// Underscored fields are the live countdowns, decremented by Time.deltaTime in ProcessTime and
	/// redrawn from their float2 range when they expire.
	/// </summary>
	float _firstDeployTime;
	float _deployTime;
	bool firstDeploy = true;
	float _firstAttackPhaseTime;
	float _attackPhaseTime;
	bool firstAttackPhase = true;
	float _attackDelay;
	float _attackCooldown;

	public ArcherTowerLevel[] levels;

	bool attacking;
	bool closed = true;
	bool paused;

	int currentLevel;

	int arrowsCount;

	Enemy enemy;

	Transform shield;

	Global global;
	/// <summary>
	/// Update reacts only when global.state differs from this, and Start sets it to Running so a
	/// game that is already paused is caught on the first frame.
	/// </summary>
	GameState prevState;

	void Start () {
		_firstDeployTime = UnityEngine.Random.Range(firstDeployTime.a, firstDeployTime.b);
		_deployTime = UnityEngine.Random.Range(deployTime.a, deployTime.b);
		
		_firstAttackPhaseTime = UnityEngine.Random.Range(firstAttackPhaseTime.a, firstAttackPhaseTime.b);
		_attackPhaseTime = UnityEngine.Random.Range(attackPhaseTime.a, attackPhaseTime.b);

		_attackDelay = UnityEngine.Random.Range(attackDelay.a, attackDelay.b);
		_attackCooldown = 0;
		if (levels.Length > 0) arrowsCount = levels[currentLevel].arrowsCount;

		global = GameObject.Find("global").GetComponent<Global>();

		shield = transform.FindChild("Shield");
		prevState = GameState.Running;
	}


	void FixedUpdate () {
		if (paused)
			return;
		ProcessTime();
	}

	void Update () {
		// Both Paused and Ended pause the tower; only Running resumes it.
		if (prevState != global.state)
        {
            switch (global.state)
            {
                case GameState.Paused:
				case GameState.Ended:
					OnPause();
                    break;
				case GameState.Running:
					OnResume();
					break;
            }
            prevState = global.state;
        }

		if (paused)
            return;

		// When the archer's object is deactivated, ExitAttackPhase only restores the shield
		// because enemy is already null; the attack flags are reset by RefreshParams on the next
		// deploy.
		if (instance)
			if (!instance.gameObject.activeInHierarchy)
			{
				instance = null;
				enemy = null;

				ExitAttackPhase();

				currentLevel = 0;
			}
	}


	void ProcessTime() {
		// With no archer, the tower counts down to a deploy, but if the EnemyWaves object is gone
		// or inactive it presses the end window button instead and deploys nothing.
		if (!instance) {
			var enemyWaves = GameObject.Find("EnemyWaves");
            if (enemyWaves == null || !enemyWaves.activeInHierarchy)
            {
                var enemyWavesEndButton = GameObject.Find("EndWindowActivator");

                if (enemyWavesEndButton)
                    enemyWavesEndButton.GetComponent<Button>().Press();
                return;
            }
				
			if (firstDeploy) {
				if (_firstDeployTime <= 0) {
					InitArcher();
					firstDeploy = false;
				} else _firstDeployTime -= Time.deltaTime;
			} else {
				// Only redeploys call RefreshParams, because the first deploy relies on the values
				// set in Start.
				if (_deployTime <= 0) {
					InitArcher();
					RefreshParams();
					_deployTime = UnityEngine.Random.Range(deployTime.a, deployTime.b);
				} else _deployTime -= Time.deltaTime;
			}
		} else {
			if (closed) {
				if (firstAttackPhase) {
					if (_firstAttackPhaseTime <= 0) {
						EnterAttackPhase();
						closed = false;
						firstAttackPhase = false;
						_firstAttackPhaseTime = UnityEngine.Random.Range(firstAttackPhaseTime.a, firstAttackPhaseTime.b);
					} else _firstAttackPhaseTime -= Time.deltaTime;
				} else {
					if (_attackPhaseTime <= 0) {
						EnterAttackPhase();
						closed = false;
						_attackPhaseTime = UnityEngine.Random.Range(attackPhaseTime.a, attackPhaseTime.b);
					} else _attackPhaseTime -= Time.deltaTime;
				}
			} else {
				// When attacking starts the cooldown is zero, so the first arrow fires at once;
				// with arrowsCount 3 and cooldowns of 0.5, shots land at 0, 0.5 and 1.0 seconds,
				// and the third brings the count to 0 and closes the phase.
				if (attacking) {
					if (_attackCooldown <= 0) {
						Attack();
						_attackCooldown = UnityEngine.Random.Range(attackCooldown.a, attackCooldown.b);
						arrowsCount -= 1;
						if (arrowsCount == 0) {
							attacking = false;
							closed = true;
							ExitAttackPhase();
							RefreshArcher();
						}
					} else _attackCooldown -= Time.deltaTime;
				} else {
					if (_attackDelay <= 0) {
						attacking = true;
						_attackCooldown = 0;
						_attackDelay = UnityEngine.Random.Range(attackDelay.a, attackDelay.b);
					} else _attackDelay -= Time.deltaTime;
				}
			}
		}
	}


	void InitArcher() {
		// The clone keeps the prototype's name and is parented to the tower, so the child loops in
		// OnPause and OnResume reach it.
		instance = Instantiate(prototype, transform.position, prototype.rotation) as Transform;
		instance.name = prototype.name;
		instance.parent = transform;

		enemy = instance.GetComponent<Enemy>();
		// The clone becomes a stationary non-AI shooter with its level's damage, and Start is
		// called directly so it initialises with these values before being drawn seated on the
		// Background layer.
		if (enemy) {
			enemy.ai = false;
			enemy.attackCellStart = 0;
			enemy.speed = 0; 
			// levels is indexed here without a check, so it needs at least one entry.
			enemy.damage = levels[currentLevel].damage;
			enemy.Start();

			if (enemy.GetAnimator())
				enemy.GetAnimator().SetBool("isSitting", true);

			enemy.SetLayer("Background");
		}
	}

	void EnterAttackPhase() {
		if (shield)
			shield.gameObject.SetActive(false);

		enemy.GetAnimator().SetTrigger("Stand");
		enemy.GetAnimator().SetBool("isSitting", false);
	}

	void ExitAttackPhase() {
		if (shield)
			shield.gameObject.SetActive(true);

		if (enemy)
		{
			enemy.GetAnimator().SetTrigger("Sit");
			enemy.GetAnimator().SetBool("isSitting", true);
		}
	}

	void Attack() {
		if (enemy && !enemy.IsDead)
			enemy.Fire();
	}

	void RefreshArcher() {
		// The level rises only while it is below the last entry, so with three levels it goes 0,
		// 1, 2 and then stays at 2.
		if (levels.Length > 0 && currentLevel >= 0 && currentLevel < levels.Length - 1) {
			currentLevel += 1;
			SetArcherColor();
		}

		if (enemy)
			enemy.damage = levels[currentLevel].damage;

		arrowsCount = levels[currentLevel].arrowsCount;
	}

	void SetArcherColor() {
		return;
	}

	void RefreshParams() {
		_attackCooldown = 0;
		_attackDelay = UnityEngine.Random.Range(attackDelay.a, attackDelay.b);
		attacking = false;
		closed = true;

		arrowsCount = levels[currentLevel].arrowsCount;
	}
	
	void OnPause()
	{
        paused = true;

		foreach (Transform child in transform)
		{
			if (child)
				child.SendMessage("OnPause", SendMessageOptions.DontRequireReceiver);
		}
		
	}

	void OnResume()
	{
        paused = false;

		foreach (Transform child in transform)
		{
			if (child)
				child.SendMessage("OnResume", SendMessageOptions.DontRequireReceiver);
		}
		
	}
}
