/*
 * Weapon is the base for items that fire. It keeps a cooldown timer that CheckWeapon advances and
 * Fire overloads reset, holds the current level, and declares empty Fire overloads and a GetDamage
 * that returns zero for subclasses to replace. WeaponLevel gives each level a damage range.
 */
using UnityEngine;

public class Weapon : Item
{
	public float attackAnimationDelay;
	public AnimationClip passive;
	public AnimationClip active;
	public float cooldown;
	public float attackSpeed;

	protected float cooldown_timer;
	public Vector3 lookPosition;
	/// <summary>
	/// -1 marks that no level is chosen yet; Bow and Sling map any out-of-range value to 0 before
	/// indexing.
	/// </summary>
	private int _currentLevel = -1;

	public float ChargingTime{
		get;
		set;
	}

	public int currentLevel{
		get{ return this._currentLevel;}
		set{ this._currentLevel = value; }
	}

	public virtual float GetDamage()
	{
		return 0;
	}

	protected virtual void Start(){}

	public virtual float GetAttackSpeed()
	{
		return attackSpeed;
	}

	public virtual void Fire(Transform location)
	{
			
	}

	public virtual void Fire(Transform location, Vector3 target, Transform charge)
	{
		
	}

	public virtual void Fire(Transform location, Vector3 target, Transform charge, int layerIndex, bool hasCooldown)
	{

	}

	public virtual void Fire(Vector3 startPos, Vector3 target, Transform charge)
	{

	}

	public virtual void Fire(Transform location, Vector3 target)
	{
		
	}
	public virtual void Fire(Transform location, Vector3 target, int layerIndex)
	{

	}

	public virtual void ResetCooldown()
	{
		cooldown_timer = 0.0f;
	}

	public virtual void CheckWeapon()
	{
		// The timer advances only here and stops once it reaches cooldown, possibly overshooting
		// by one frame's delta. A cooldown of 1.5 at 60 fps becomes ready after about 90 calls.
		if (cooldown_timer < cooldown) {
			cooldown_timer += Time.deltaTime;
		}
	}


	public void SetTotalCooldown(float value)
	{
		if (this.cooldown != value) {
			cooldown = value;
			// Setting the timer to the new cooldown makes the weapon ready immediately, and
			// passing the current value changes nothing.
			this.cooldown_timer = value;
		}
	}

	public float GetCooldown()
	{
		return this.cooldown;
	}

	public float GetCooldownTimer()
	{
		return this.cooldown_timer;
	}

	public bool isReady()
	{
		return this.cooldown_timer >= this.cooldown;
	}
}

[System.Serializable]
public class WeaponLevel : Level
{
	public float minDamage;
	public float maxDamage;
}
