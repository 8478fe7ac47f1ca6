/*
 * A trap that periodically releases gas, freezing enemies inside its trigger or killing listed
 * ones, until its charges run out. Init reads the stats of the object's current level and restores
 * the saved charge count from PlayerPrefs. It also sizes the particle system and adds a disabled
 * trigger collider to it. Update alternates two phases: the gas stays active while freezeTime > 0.
 * When that ends, the gas is disabled and enemies are unfrozen, then reloadTime counts down to the
 * next release. When the game ends, the remaining charges are saved once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// cellRadius multiplied by global.cellSize gives the gas width.
/// </summary>
[Serializable]
public class RotLevel 
{
	public float cellRadius;
	public float reloadTime;
	public float freezeTime;
	public int chargesCount;
}

public class Rot : MonoBehaviour 
{
	public GameObject storeObj;

	public AudioClip releaseGasSound;
	public AudioClip disappearSound;

	public RotLevel[] levels;

	/// <summary>
	/// Both lists match enemies by GameObject name, not by reference.
	/// </summary>
	public Transform[] invulnerableEnemies;
	public Transform[] vulnerableEnemies;

	int currentLevel;

	SpriteRenderer rotSprite;
	ParticleSystem rotPS;

	Global global;

	int chargesCount;
	float reloadTime;
	float freezeTime;

	BoxCollider2D boxCollider;

	/// <summary>
	/// Holds one entry per frozen enemy, listing its colliders currently inside the gas.
	/// </summary>
	List<EnemyCollider> savedEnemies;
	bool savedState = false;

	string chargesCountKey;

	SpriteRenderer[] sprites;
	bool fading = false;

	void Start()
	{
		Init();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// On Ended the state is saved exactly once. The Empty state pauses everything.
		if(global.state == GameState.Ended)
		{
			if(!savedState)
			{
				SaveState();
				savedState = true;	
			}
			return;
		}
		else if(global.state == GameState.Empty)
		{
			return;
		}

		// Alpha drops by 0.025 per frame, so a fully opaque sprite fades in about 40 frames.
		if(fading)
		{
			bool anyVisible = false;
			foreach(var item in sprites)
			{
				Color color = item.color;
				color.a -= 0.025f;
				item.color = color;
				if(color.a > 0)
				{
					anyVisible = true;
				}
			}
			if(!anyVisible)
			{
				fading = false;	
			}
		}
		if(freezeTime <= 0)
		{
			if(rotPS.enableEmission)
			{
				DisableGas();
			}
			
			if(chargesCount > 0)
			{
				if(reloadTime <= 0)
				{
					ReleaseGas();
					chargesCount --;
					// After the last charge is released, fading starts while this final gas still
					// runs its freeze phase.
					if(chargesCount == 0)
					{
						Disappear();
					}
					Reload();
				}
				else
				{
					reloadTime -= Time.deltaTime;	
				}
			}
		}
		else
		{
			freezeTime -= Time.deltaTime;
		}
	}

	void Init()
	{
		rotSprite = GetComponentInChildren<SpriteRenderer>();
		rotPS = GetComponentInChildren<ParticleSystem>();

		global = GameObject.Find("global").GetComponent<Global>();

		chargesCountKey = transform.name + ".chargesCount";

		// The level is clamped to the last defined entry, so levels must not be empty.
		currentLevel = Level.GetCurrentLevel(transform.name);
		if(currentLevel > levels.Length - 1)
		{
			currentLevel = levels.Length - 1;	
		}

		chargesCount = levels[currentLevel].chargesCount;
		// A count saved in an earlier session overrides the level's default.
		if(PlayerPrefs.HasKey(chargesCountKey))
		{
			chargesCount = PlayerPrefs.GetInt(chargesCountKey);	
		}

		SpriteSizing spriteSizing = rotPS.GetComponent<SpriteSizing>();
		spriteSizing.width = levels[currentLevel].cellRadius * global.cellSize;

		// The collider is 1x1 in local units, so its world extent follows the particle object's
		// scale.
		boxCollider = rotPS.gameObject.AddComponent<BoxCollider2D>();
		boxCollider.isTrigger = true;
		boxCollider.size = new Vector2(1, 1);
		boxCollider.enabled = false;

		rotPS.enableEmission = false;

		// The first release comes after a random delay between reloadTime and reloadTime + 3
		// seconds.
		reloadTime = UnityEngine.Random.Range(levels[currentLevel].reloadTime, levels[currentLevel].reloadTime + 3);

		savedEnemies = new List<EnemyCollider>();
	}

	void OnTriggerEnter2D(Collider2D collider) 
	{
		// A collider that is already tracked is ignored on repeat enters.
		foreach(var item in savedEnemies)
		{
			if(item.colliders.Contains(collider))
			{
				return;
			}
		}

		// The Enemy component is searched for up to three parents above the collider.
		if(collider.transform.parent)
		{
			Enemy enemy = collider.transform.parent.GetComponent<Enemy>();
			if(!enemy && collider.transform.parent.parent)
			{
				enemy = collider.transform.parent.parent.GetComponent<Enemy>();
				if(!enemy && collider.transform.parent.parent.parent)
				{
					enemy = collider.transform.parent.parent.parent.GetComponent<Enemy>();
				}
			}

			if(enemy && enemy.hp > 0)
			{
				bool addFlag = true;
				foreach(var item in savedEnemies)
				{
					if(item.enemy == enemy)
					{
						if(!item.colliders.Contains(collider))
						{
							item.colliders.Add(collider);	
						}
						addFlag = false;
						break;
					}
				}
				
				// The invulnerable list takes priority when a name appears in both lists.
				if(addFlag && !isInvulnerable(enemy))
				{
					if(isVulnerable(enemy))
					{
						// Vulnerable enemies receive a very large damage value and Die instead of
						// being frozen.
						enemy.ReceiveDamage(1000000000000);
						enemy.Die();
					}
					else
					{
						savedEnemies.Add(new EnemyCollider(enemy, collider));
						Freeze(enemy);
					}	
				}	
			}
		}
	}
	
	void OnTriggerExit2D(Collider2D collider)
	{
		// An enemy is unfrozen only when its last tracked collider has left.
		bool remFlag = false;
		EnemyCollider enemyCollider = null;

		foreach(var item in savedEnemies)
		{
			if(item.colliders.Contains(collider))
			{
				item.colliders.Remove(collider);
				if(item.colliders.Count == 0)
				{
					remFlag = true;
					enemyCollider = item;
				}
				break;
			}
		}
		
		if(remFlag)
		{
			savedEnemies.Remove(enemyCollider);	
			UnFreeze(enemyCollider.enemy);
		}	
	}	

	void Freeze(Enemy enemy)
	{
		enemy.Stoped = true;
		enemy.GetAnimator().enabled = false;	
	}
	
	void UnFreeze(Enemy enemy)
	{
		enemy.Stoped = false;
		enemy.GetAnimator().enabled = true;	
	}

	bool isVulnerable(Enemy enemy)
	{
		foreach(var item in vulnerableEnemies)
		{
			if(item.name == enemy.transform.name)
			{
				return true;	
			}
		}
		return false;
	}
	
	bool isInvulnerable(Enemy enemy)
	{
		foreach(var item in invulnerableEnemies)
		{
			if(item.name == enemy.transform.name)
			{
				return true;	
			}
		}
		return false;
	}
	
	void ReleaseGas()
	{
		if(releaseGasSound != null)
		{
			GameSound.Instance.Play(releaseGasSound);	
		}

		rotPS.enableEmission = true;
		boxCollider.enabled = true;

		freezeTime = levels[currentLevel].freezeTime;
	}

	/// <summary>
	/// Every tracked enemy is unfrozen when the gas ends, whatever colliders remain inside.
	/// </summary>
	void DisableGas()
	{
		rotPS.enableEmission = false;
		boxCollider.enabled = false;

		foreach(var item in savedEnemies)
		{
			UnFreeze(item.enemy);
		}
		savedEnemies.Clear();
	}

	void Reload()
	{
		reloadTime = UnityEngine.Random.Range(levels[currentLevel].reloadTime, levels[currentLevel].reloadTime + 3);
	}

	void SaveState()
	{
		string key = transform.name + ".count";
		// When charges are spent, the ".count" key is decremented only if it exists and storeObj
		// is unequipped. The charges key is deleted, so the next Init starts from the level
		// default.
		if(chargesCount == 0)
		{
			int count = 0;
			if(PlayerPrefs.HasKey(key))
			{
				count = PlayerPrefs.GetInt(key);
				count --;
				PlayerPrefs.SetInt(key, count);
			}
			EquipItem.Unequip(storeObj.transform);

			PlayerPrefs.DeleteKey(chargesCountKey);
		}	
		else
		{
			PlayerPrefs.SetInt(chargesCountKey, chargesCount);	
		}
	}
	

	void Disappear()
	{
		if(disappearSound != null)
		{
			GameSound.Instance.Play(disappearSound);	
		}

		// sprites is cached here so that Update can fade it.
		sprites = GetComponentsInChildren<SpriteRenderer>();
		Animator animator = GetComponentInChildren<Animator>();
		if(animator)
		{
			animator.enabled = false;
		}

		fading = true;
	}
}
