/*
 * A friendly unit that walks right across the screen and trades HP with the enemies it touches.
 * Init converts the inspector speed into world units and records the starting HP. Update moves the
 * unit unless the game is paused or ended, and starts the death animation once hp reaches 0. On
 * trigger contact, it finds an Enemy up to three parents above the collider and attacks each enemy
 * only once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Ally : MonoBehaviour 
{	
	public float hp;		// задаётся в инспекторе, после изменяется в коде.
	public float speed;		// задаётся в инспекторе, после изменяется в коде.
	public bool screenLimit = true;
	public bool stopAfterDeath;

	private Animator animator;
	private bool isAlive = true;
	private float startHP;
	/// <summary>
	/// One entry per enemy met, holding every collider of that enemy seen so far, so touches by the
	/// same enemy's other colliders cause no second attack.
	/// </summary>
	private List<EnemyCollider> savedEnemies;

	private Global global;

	public float maxHP
	{
		get
		{
			return startHP;
		}
	}

	void Start ()
	{
		Init();
	}
	
	void Update () 
	{
		if(global.state == GameState.Paused || global.state == GameState.Ended)
			return;

		// A dead ally keeps walking unless stopAfterDeath is set.
		if(!stopAfterDeath || isAlive)
		{
			Move();
		}

		if(isAlive)
		{
			// isAlive is cleared here, so the death triggers and flags are set only once.
			if(hp <= 0)
			{
				animator.SetBool("isAttackingMelee", false);
				animator.SetBool("isRunning", false);
				animator.SetBool("isCharging", false);
				animator.SetBool("isDying", true);

				animator.SetTrigger("Death");
				isAlive = false;
			}
		}
	}

	private void Init()
	{
		ConvertSpeed(-1 * this.speed);
		animator = GetComponentInChildren<Animator>();
		startHP = this.hp;
		savedEnemies = new List<EnemyCollider>();

		global = GameObject.Find("global").GetComponent<Global>();
	}

	private void Move()
	{
		int framesPerSecond = 50;
		// The target is always 10 units to the right, so the step is deltaTime × speed × 50 and
		// never overshoots. At deltaTime 0.02, that is one speed unit per frame.
		transform.position = Vector3.MoveTowards(transform.position, transform.position + new Vector3(10.0f, 0.0f, 0.0f), Time.deltaTime * speed * framesPerSecond);

		if(screenLimit)
		{
			// Deactivated once it passes 110% of the screen width.
			if(Camera.main.WorldToScreenPoint(transform.position).x / Screen.width > 1.1f)
			{
				gameObject.SetActive(false);
			}
		}
	}

	public void ConvertSpeed(float speed)
	{
	    // Scales the speed by screen pixels per cell. For example, −1 × 1000 px × (5 / 100) = −50,
	    // where −1 is the inverted inspector speed of 1.
	    speed *= Screen.width * (GameObject.Find("global").GetComponent<Global>().cellSize / 100);

	    Vector3 WP1 = Camera.main.ScreenToWorldPoint(Vector3.zero);
	    Vector3 WP2 = Camera.main.ScreenToWorldPoint(Vector3.right);
	    float baseWorldScreenWidth = Vector3.Distance(WP1, WP2);
	    float framesPerSecond = GameObject.Find("fps").GetComponent<fps>().framesPerSecond;

	    // Multiplies by the world width of one pixel and divides by 60, then flips the sign back.
	    // With 0.01 units per pixel, −50 becomes 0.00833 units, and a positive inspector speed
	    // moves right.
	    this.speed = speed * baseWorldScreenWidth / 60f * -1;
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		// A collider already recorded for some enemy is ignored at once.
		foreach(EnemyCollider s in savedEnemies){
			if(s.colliders.Contains(collider))
			{
				return;
			}
		}

		if(collider.transform.parent)
		{
			Enemy enemy = collider.transform.parent.GetComponent<Enemy>(); 

			if(!enemy){
				if(collider.transform.parent.parent)
				{
					enemy = collider.transform.parent.parent.GetComponent<Enemy>();

					if(!enemy && collider.transform.parent.parent.parent)
					{
						enemy = collider.transform.parent.parent.parent.GetComponent<Enemy>();
					}
				}
			}

			if(enemy && enemy.hp > 0)	// если нашли врага и ещё не атаковали
			{
				bool added = true;
				foreach(EnemyCollider s in savedEnemies)
				{
					if(s.enemy == enemy)
					{
						if(!s.colliders.Contains(collider))
						{
							s.colliders.Add(collider);
						}

						// The enemy already has an entry: the new collider is recorded and no
						// second attack follows.
						added = false;
						break;
					}
				}
				
				if(added)
				{
					savedEnemies.Add(new EnemyCollider(enemy, collider));
					Attack(enemy);
				}
			}
		}
	}

	private void Attack(Enemy enemy)
	{
		// An enemy with zero damage is never fought, but it stays in savedEnemies, so it is also
		// never attacked later.
		if(enemy.damage == 0) {
			return;
		}

		if(enemy.hp > hp)			// если враг выше
		{
			// The enemy's current animator state is captured before its MeleeAttack trigger, so
			// the coroutine can return it to that state. With enemy hp 30 and ally hp 20, the
			// enemy receives 20 damage and the ally drops to 0.
			StartCoroutine(ReturnToPrevState(enemy, 0.5f, enemy.GetAnimator().GetCurrentAnimatorStateInfo(0)));

			enemy.GetAnimator().SetTrigger("MeleeAttack");
			enemy.ReceiveDamage(hp);

			hp = 0;
		}
		else if(enemy.hp < hp)	// если защитник выше
		{
			animator.SetTrigger("MeleeAttack");
			// With ally hp 50 and enemy hp 30, the enemy receives 30 damage and the ally keeps 20.
			float damage = enemy.hp;
			enemy.ReceiveDamage(damage);

			hp -= damage;
		}
		else 						// если равны
		{
			StartCoroutine(ReturnToPrevState(enemy, 0.5f, enemy.GetAnimator().GetCurrentAnimatorStateInfo(0)));
			
			enemy.GetAnimator().SetTrigger("MeleeAttack");
			// On equal hp, for example 20 each, the enemy receives 19 damage and the ally drops to
			// 0.
			enemy.ReceiveDamage(hp - 1);
			
			hp = 0;
		}
	}

	/// <summary>
	/// Waits for the delay, then plays the saved state by its full path hash, ending the enemy's
	/// melee animation.
	/// </summary>
	IEnumerator ReturnToPrevState(Enemy enemy, float delay, AnimatorStateInfo stateInfo)
	{
		yield return new WaitForSeconds(delay);
		
		print("return to run");
		enemy.GetAnimator().Play (stateInfo.fullPathHash);
	}

}
