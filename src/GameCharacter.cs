/*
 * Base class for characters with hit points, damage intake, death and a fade-out. Awake caches the
 * Animator and its parameter names so that Die sets only parameters that exist, and Start records
 * the hp set in the inspector as the maximum. ReceiveDamage lowers hp and calls Die at zero or
 * below. After that, Update fades the sprites each frame and finally deactivates the object or
 * calls ReturnToPool. OnPause and OnResume, reached through SendMessage, stop and restart
 * animation.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public abstract class GameCharacter : MonoBehaviour, ICharacter
{
	public bool enableFading = true;
	public float fadeSpeed = 0.005f;
	public bool stopAfterDeath = true;

	public float hp;
	private float maxHp;

	protected Weapon weapon;

	protected Animator anim;

	public float speed;
	public float alternateSpeed;

	bool isDead;

	public float bonusGold;
	public float bonusDamage;

	protected bool criticalDeath;
	public bool returnToPool = false;
	
	[HideInInspector]
	public HashSet<string> animParameters;

	public bool IsDead {
	    get {
	        return isDead;
	    }
	    set {
	        isDead = value;
	    }
	}

	public virtual void Start () {
		maxHp = hp;
	}
	public virtual void Attack() {}
	protected virtual void Awake()
	{
		anim = GetComponentInChildren<Animator>();

		animParameters = new HashSet<string>();
		if (anim)
		{
			foreach (var param in anim.parameters)
			{
				animParameters.Add(param.name);
			}
			
		}
	}

	private float fadeAnimationTimer;
	int fadeAnimationPhase = -1;
	public Transform onHitEffect;

	public virtual void ReceiveDamage(float damage) {
		ReceiveDamage(damage, false);
	}

	public bool disableProjectileStucking;

	public virtual void ReceiveDamage(float damage, bool isCritical) {
		if (!isDead) {
			// A stationary character with a rigidbody is pushed along +x with a force of 125 on
			// each hit.
			if (speed == 0 && GetComponent<Rigidbody2D>())
				this.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(125, 0));

			// Critical hits add bonusDamage, so 10 damage with bonusDamage 5 removes 15 hp.
			if (isCritical)
				hp -= damage + bonusDamage;
			else
				hp -= damage;

			// isDead guards this method, so only the first lethal hit calls Die and sets
			// criticalDeath.
			if (hp <= 0) {
				if (isCritical)
					criticalDeath = true;

				Die();
			}
		}
	}

	protected bool paused;

	protected virtual void OnPause()
	{
        paused = true;

		if (anim)
			anim.enabled = false;

		// This runs in addition to the anim above, for an Animator child found now.
		if (transform.GetComponentInChildren<Animator>())
			transform.GetComponentInChildren<Animator>().enabled = false;
	}

	protected virtual void OnResume()
	{
        paused = false;

		if (anim)
			anim.enabled = true;

		if (transform.GetComponentInChildren<Animator>())
			transform.GetComponentInChildren<Animator>().enabled = true;
	}

	public virtual void Die() {
		hp = 0;

		if (anim)
		{
			if (animParameters.Contains("isAttackingMelee"))
				anim.SetBool("isAttackingMelee", false);

			if (animParameters.Contains("isRunning"))
				anim.SetBool("isRunning", false);

			if (animParameters.Contains("isCharging"))
				anim.SetBool("isCharging", false);

			if (animParameters.Contains("isDying"))
				anim.SetBool("isDying", true);

			if (animParameters.Contains("Death"))
				anim.SetTrigger("Death");
		}

		// Only sprites visible at death are faded, so any already at alpha 0 stay hidden.
		if (enableFading) {
			fadeAnimationPhase = 0;
			var sprites = new List<SpriteRenderer>();
			foreach (var sprite in GetComponentsInChildren<SpriteRenderer>())
			{
				if (sprite.color.a != 0)
					sprites.Add(sprite);
			}
			fadingSprites = sprites.ToArray();
		}

		IsDead = true;

		// Disabling every child collider stops further projectile hits on the body.
		foreach (var col in transform.GetComponentsInChildren<Collider2D>()) {
			col.enabled = false;
		}

		if (stopAfterDeath)
			speed = 0;
		else
			speed = alternateSpeed;
	}

	private SpriteRenderer[] fadingSprites = new SpriteRenderer[0];

	public float transparency = 1;
	protected virtual void ReturnToPool()
	{
		isDead = false;
		fadeAnimationPhase = -1;
	}

	protected virtual void Update() {
		if (fadeAnimationPhase >= 0) {
			switch (fadeAnimationPhase) {
				// Transparency falls by fadeSpeed each frame, so starting from 1 at 0.005 the fade
				// ends after 200 frames. Child charges such as stuck projectiles are then
				// deactivated, and the character either goes through ReturnToPool or is
				// deactivated.
				case 0:
					transparency -= fadeSpeed;
					SetTransparency(transparency);
					if (transparency <= 0) {
						foreach (var charge in GetComponentsInChildren<Charge>())
							charge.gameObject.SetActive(false);
						if (returnToPool)
						{
							ReturnToPool();
						}
						else
							gameObject.SetActive(false);
					}
					break;
			}
		}
	}

	public float GetMaxHp()
	{
		return maxHp;
	}

	public void SetMaxHp(float value)
	{
		maxHp = value;
	}

	public void SetTransparency(float value) {
		foreach (var sprite in fadingSprites) {
			if (sprite) {
				var color = sprite.color;
				color.a = value;
				sprite.color = color;
			}
		}
	}

	public void SetLayer(string layerName) {
		foreach (var sprite in GetComponentsInChildren<SpriteRenderer>())
			sprite.sortingLayerName = layerName;
	}
}
