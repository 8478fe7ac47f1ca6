/*
 * Handles a fired projectile item from launch to impact. Start counts the shot in global
 * statistics, strips the clone suffix from its name, scales the rigidbody's velocity by speed and
 * loads its level from PlayerPrefs. OnTriggerEnter2D shows explosion and area effects and spawns a
 * post effect, passing the level on through OnSetLevel. Against a character it deals damage,
 * sticks in or deactivates, and records a hit; against other colliders it scrolls with the
 * background. Update removes the projectile when its lifetime runs out or it travels beyond
 * maxCellsRange cells.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Charge : Item {

	private int _currentLevel = -1;
	public Level[] levels;
	public int currentLevel { 
		get {
			return _currentLevel;
		}
		set {
			_currentLevel = value;
		}
	}

	public AudioClip hitSound;
	public Transform hitEffectPrototype;
	public Transform postEffectPrototype;

	public float chargeTime;
	public float speed;

	public float minDamage;
	public float maxDamage;

	AudioSource audioSource;

	public float maxCellsRange;
	Vector3 startPos;

	public float lifeTime = 5;
	public float _lifeTime = 5;

	public bool piercing;
	public bool armorPenetration;
	public bool enableStucking = true;

	List<Transform> strikedEnemies;

	public Sprite loadedCharge;
	public Sprite unloadedCharge;

	public bool isSkill;
	public bool isInstant;

	public bool enableStatistic;
	bool hit;
	bool hitSaved;
	Global global;

	Vector2 startSize;

	void Start () {
		if (GameObject.Find("global"))
			global = GameObject.Find("global").GetComponent<Global>();
		// Objects on layer 11 are not counted as shots.
		if (enableStatistic && global && transform.gameObject.layer != 11) {
				global.shotsCount += 1;
		}
		// "(Clone)" is seven characters, so removing the last seven restores the prefab name,
		// which the PlayerPrefs level key below is built from.
		if (transform.name.Contains("(Clone)"))
			transform.name = transform.name.Remove(transform.name.Length - 7, 7);

		if (GetComponent<Rigidbody2D>()) {
			// The velocity already set on the rigidbody acts as a direction that is scaled here,
			// so (1,0) with speed 8 becomes (8,0).
			GetComponent<Rigidbody2D>().velocity *= speed;
		}

		if (piercing && strikedEnemies == null)
			strikedEnemies = new List<Transform>();

		startPos = transform.position;

		if (GameObject.Find("Sound"))
			audioSource = GameObject.Find("Sound").transform.FindChild("AudioSource").GetComponent<AudioSource>();

		// The level is read from the key "<name>.level" and kept only if it indexes levels; a
		// missing or out-of-range value falls back to 0.
		if (PlayerPrefs.HasKey(transform.name + ".level")) {
			if (PlayerPrefs.GetInt(transform.name + ".level") >= 0 && PlayerPrefs.GetInt(transform.name + ".level") < levels.Length) {
				currentLevel = PlayerPrefs.GetInt(transform.name + ".level");
			}
			else {
				currentLevel = 0;
			}
		}
		else {
			currentLevel = 0;
		}

		startSize = transform.localScale;
	}

	public float GetDamage() {
		var value = UnityEngine.Random.Range(minDamage, maxDamage);
		if (value < 0)
			value = 0;

		return value;
	}

	public float GetSpeed() {
		return speed;
	}

	public float GetCooldown() {
		return chargeTime;
	}

	public void IncreasePower(float power) {
		// Power is skipped only when minDamage and maxDamage are both -1; otherwise both bounds
		// rise by the same amount, which keeps the spread.
		if (minDamage != maxDamage || minDamage != -1) {
			minDamage += power;
			maxDamage += power;
		}
	}

	protected virtual void OnTriggerEnter2D(Collider2D col) {
		// Other charges and Control objects never trigger an impact.
		if (col.gameObject.GetComponent<Charge>() || col.gameObject.GetComponent<Control>())
			return;

		var target = col.GetComponentInParent<GameCharacter>();

		// Targets already in strikedEnemies, from earlier piercing hits or from OnIgnoreObj, are
		// passed through with no effect at all.
		if (target && strikedEnemies != null && strikedEnemies.Contains(target.transform)) {
			return;
		}

		if (col.gameObject.tag == "AttackBlocker") {
			gameObject.SetActive(false);
		}

		var explosion = transform.FindChild("Explosion");

		if (explosion) {
			explosion.gameObject.SetActive(true);

			for (int i = 0; i < transform.childCount; i++) {
				if (transform.GetChild(i).tag == "Point") {
					explosion.position = transform.GetChild(i).position;
					break;
				}
			}

			explosion.position = transform.position;


			explosion.gameObject.SendMessage("OnSetLevel", currentLevel, SendMessageOptions.DontRequireReceiver);
		}

		if (postEffectPrototype) {
			// The target is sent to the post effect through OnIgnoreObj, so a post effect carrying
			// a Charge does not strike that character again.
			var postEffect = (Instantiate(postEffectPrototype, transform.position, Quaternion.identity) as Transform).gameObject;

			if (target) {
				postEffect.SendMessage("OnIgnoreObj", target.transform, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		var areaEffect = transform.FindChild("AreaEffects");
		if (areaEffect) {
			areaEffect.gameObject.SetActive(true);

			foreach (Transform child in areaEffect) {
				child.gameObject.SendMessage("OnSetLevel", currentLevel, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		// Colliders with a parent take the character branch; colliders without one take the
		// environment branch below.
		if (col.gameObject.transform.parent) {
			if (audioSource && hitSound && col.gameObject.layer != 14)
				audioSource.PlayOneShot(hitSound);

			// Targets carrying RelativePositioning get the hit sound but no hit effect and no
			// damage.
			if (target && !target.transform.GetComponent<RelativePositioning>()) {
				if (target.onHitEffect) {
					var hitEffect = Instantiate<Transform>(target.onHitEffect);

					hitEffect.gameObject.SendMessage("OnSetLevel", currentLevel, SendMessageOptions.DontRequireReceiver);

					for (int i = 0; i < transform.childCount; i++) {
						if (transform.GetChild(i).tag == "Point") {
							hitEffect.position = transform.GetChild(i).position;
							break;
						}
					}

					hitEffect.Translate(0, 0, -1);

					// The hit effect sits at the first child tagged Point, one unit lower on z,
					// and is parented to the target so it follows it.
					hitEffect.parent = target.transform;
				}
			

				if (!piercing) {
					if (target.disableProjectileStucking) {
						gameObject.SetActive(false);
					}
					if (enableStucking) {
						// The scale is read before reparenting and then divided by the target's
						// Sprite child scale and the collider's scale; local (1,1) with Sprite
						// (2,2) and collider (0.5,1) gives (1,0.5). A negative x negates the
						// rotation's z.
						var newScale = transform.localScale;

						transform.parent = col.transform;
						
						newScale.x /= target.transform.FindChild("Sprite").localScale.x;
						newScale.y /= target.transform.FindChild("Sprite").localScale.y;

						newScale.x /= col.transform.localScale.x;
						newScale.y /= col.transform.localScale.y;
						transform.localScale = newScale;
						
						if (newScale.x < 0)
							transform.rotation = new Quaternion(transform.rotation.x, transform.rotation.y, -transform.rotation.z, transform.rotation.w);

						if (transform.GetComponent<SpriteRenderer>() && col.GetComponent<SpriteRenderer>()) {
							transform.GetComponent<SpriteRenderer>().sortingLayerName = col.GetComponent<SpriteRenderer>().sortingLayerName;
							// Sorting one step below the collider's renderer draws the stuck
							// projectile behind the body it entered.
							transform.GetComponent<SpriteRenderer>().sortingOrder = col.GetComponent<SpriteRenderer>().sortingOrder - 1;
						}
					} else {
						gameObject.SetActive(false);
					}
				}

				var newDamage = GetDamage();

				#region Special Damage
				var multipliers = GetComponent<SpecialDamageMultiplier>();
				float specialDamage = 1;
				if (multipliers) {
					// The first entry whose key name matches the target's name sets the multiplier
					// m.
					foreach (var entry in multipliers.specialEnemies) {
						if (entry.key.name == target.transform.name) {
							specialDamage = entry.value;
							newDamage *= entry.value;
							break;
						}
					}
				}
				#endregion

				if (!piercing) {
					if (col.gameObject.tag != "CharSupport" || armorPenetration) {
						// A critical hit with a multiplier removes (base + bonusDamage) × m: base
						// 10, m 2 and bonusDamage 5 give newDamage 20 + 5 = 25, and the critical
						// path of ReceiveDamage subtracts 25 + 5 = 30. Non-piercing hits on
						// CharSupport deal nothing unless armorPenetration is set.
						if (col.gameObject.tag == "CriticalPoint" && newDamage > 0) {
							if (multipliers) {
								newDamage += target.bonusDamage * (specialDamage - 1);
							}
							target.ReceiveDamage(newDamage, true);
						} else {
							target.ReceiveDamage(newDamage);
						}
						if (!(target is Hero))
							hit = true;
					}
				} else if (!strikedEnemies.Contains(target.transform)) {
					strikedEnemies.Add(target.transform);

					if (col.gameObject.tag == "CriticalPoint" && newDamage > 0) {
						if (multipliers) {
							newDamage += target.bonusDamage * (specialDamage - 1);
						}
						target.ReceiveDamage(newDamage, true);
					} else if (col.gameObject.tag != "CharSupport" || armorPenetration) {
						target.ReceiveDamage(newDamage);
					}

					if (!(target is Hero))
						hit = true;

					if (col.gameObject.tag == "CharSupport" && piercing) {
						if (target.disableProjectileStucking) {
							gameObject.SetActive(false);
						}
						if (enableStucking) {
							var newScale = transform.localScale;

							transform.parent = col.transform;

							newScale.x /= target.transform.FindChild("Sprite").localScale.x;
							newScale.y /= target.transform.FindChild("Sprite").localScale.y;

							newScale.x /= col.transform.localScale.x;
							newScale.y /= col.transform.localScale.y;
							transform.localScale = newScale;

							if (newScale.x < 0)
								transform.rotation = new Quaternion(transform.rotation.x, transform.rotation.y, -transform.rotation.z, transform.rotation.w);

							if (col.GetComponent<SpriteRenderer>()) {
								transform.GetComponent<SpriteRenderer>().sortingLayerName = col.GetComponent<SpriteRenderer>().sortingLayerName;
								transform.GetComponent<SpriteRenderer>().sortingOrder = col.GetComponent<SpriteRenderer>().sortingOrder - 1;
							}
						} else {
							gameObject.SetActive(false);
						}

						var rbody = transform.GetComponent<Rigidbody2D>();

						if (rbody) {
							rbody.velocity = new Vector2(0, 0);
							Destroy(transform.GetComponent<Rigidbody2D>());
						}

						foreach (var collider in transform.GetComponentsInChildren<Collider2D>()) {
							Destroy(collider);
						}
					}
				}

				// hit is set only for non-Hero targets, and hitSaved limits each projectile to one
				// counted successful shot.
				if (enableStatistic && hit && !hitSaved) {
					global.succsessShotsCount += 1;
					hitSaved = true;
				}
			}
		}
		else {
			var script = new UnityEngine.Object();

			// When the environment background scrolls, the projectile drops CustomPhysics and
			// scrolls at twice the background speed; the post effect is parented to the collider
			// and given the same speed.
			var env = GameObject.Find ("Environment");

			if (env) {
				if (GetComponent<CustomPhysics>()) {
					Destroy(GetComponent<CustomPhysics>());
				}
				var transBackground = env.transform.FindChild("Background");
				if (transBackground) {
					var backTrans = transBackground.GetComponent<LoopTranslate>();
					if (backTrans) {
						script = transform.gameObject.AddComponent<LoopTranslate>();

						(script as LoopTranslate).speed = backTrans.speed;
						(script as LoopTranslate).speed *= 2;
					}
				}
			}

			if (postEffectPrototype) {
				var postEffect = Instantiate(postEffectPrototype);

				postEffect.gameObject.SendMessage("OnSetLevel", currentLevel, SendMessageOptions.DontRequireReceiver);

				postEffect.position = transform.position;
				postEffect.parent = col.transform;

				if (script) {
					postEffect.gameObject.AddComponent<LoopTranslate>().speed = (script as LoopTranslate).speed;
				}
			}
		}

		// A non-piercing projectile is finished after any impact: emission stops, it stops moving
		// and colliding, and its sprites sort at -5.
		if (!piercing) {
			foreach (var particleSystem in GetComponentsInChildren<ParticleSystem>()) {
				particleSystem.enableEmission = false;
			}

			var rigidBody = GetComponent<Rigidbody2D>();

			if (rigidBody) {
				rigidBody.collisionDetectionMode = CollisionDetectionMode2D.None;
				rigidBody.velocity = Vector2.zero;
				rigidBody.gravityScale = 0;
			}

			foreach (var collider in GetComponentsInChildren<Collider2D>()) {
				collider.enabled = false;
			} 

			foreach (var spriteRenderer in GetComponents<SpriteRenderer>()) {
				spriteRenderer.sortingOrder = -5;
			}
		}
	}
	
	void Update () {
		_lifeTime -= Time.deltaTime;
		if (_lifeTime <= 0) {
			Destroy (gameObject);
			_lifeTime = lifeTime;
		}

		// Range is measured in screen pixels, with cellSize as a percentage of screen width: at
		// width 1000 and cellSize 5 a cell is 50 pixels, so maxCellsRange 10 deactivates the
		// projectile and releases it to the Arrow pool at 500 pixels from its start.
		var cellSize = GameObject.Find("global").GetComponent<Global>().cellSize;
		cellSize = Screen.width * (cellSize / 100);

		Vector2 s1 = Camera.main.WorldToScreenPoint(startPos);
		Vector2 s2 = Camera.main.WorldToScreenPoint(transform.position);

		if (Vector2.Distance(s1, s2) >= maxCellsRange * cellSize) {
			gameObject.SetActive(false);
			PoolControl.ReleaseObject(ObjType.Arrow, gameObject);
		}
	}

	public Vector2 GetStartSize() {
		return startSize;
	}

	public void IgnoreSelfCollisions() {
		// This disables collisions between every object on this layer, not only between this
		// projectile and itself.
		Physics2D.IgnoreLayerCollision(gameObject.layer, gameObject.layer);
	}

	/// <summary>
	/// These are SendMessage receivers; this class itself sends OnSetLevel to its effects and
	/// OnIgnoreObj to its post effect.
	/// </summary>
	void OnSetLevel(int level) {
		currentLevel = level;
	}

	void OnIgnoreObj(Transform obj) {
		if (strikedEnemies == null)
			strikedEnemies = new List<Transform>();

		strikedEnemies.Add(obj);
	}
}
