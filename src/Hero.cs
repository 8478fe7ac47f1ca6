using UnityEngine;
using Achievements;
using Achievements.Actions;

/// <summary>
/// The player on the scene object "Hero": shoots the active weapon under its child "Weapon" at the
/// point of a touch on the battlefield; its Armor takes damage first.
/// </summary>
public class Hero : GameCharacter
{
	/// <summary>
	/// Cycled 1, 2, 3 by the Debug1 overlay.
	/// </summary>
	public int bowStringMode = 1;

	private Quiver quiver;
	private bool aiming;
	private bool dragging;

	public override void Start()
	{
		base.Start();
		UpdateWeapon();
	}

	/// <summary>
	/// Re-reads the active child under "Weapon" after the weapon was switched.
	/// </summary>
	public void UpdateWeapon()
	{
		weapon = null;
		quiver = null;
		foreach (Transform child in transform.FindChild("Weapon"))
		{
			if (child.gameObject.activeSelf)
			{
				weapon = child.GetComponent<Weapon>();
				quiver = child.GetComponent<Quiver>();
				break;
			}
		}
	}

	protected override void Update()
	{
		base.Update();
		if (IsDead && hp > 0)
		{
			// Brought back (a restore potion from the consume window): he fights on.
			IsDead = false;
			foreach (Collider2D col in GetComponentsInChildren<Collider2D>())
				col.enabled = true;
		}
		if (paused || IsDead || !weapon)
			return;

		weapon.CheckWeapon();

		bool down, up;
		Vector3 screenPos;
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			down = touch.phase == TouchPhase.Began;
			up = touch.phase == TouchPhase.Ended;
			screenPos = touch.position;
		}
		else
		{
			down = Input.GetMouseButtonDown(0);
			up = Input.GetMouseButtonUp(0);
			screenPos = Input.mousePosition;
		}
		if (!down && !up)
			return;

		Vector3 point = Camera.main.ScreenToWorldPoint(screenPos);
		point.z = 0;
		if (down)
		{
			// A touch that starts on a Button or a draggable item is not a shot.
			Collider2D col = Physics2D.OverlapPoint(point);
			aiming = !dragging && !(col && (col.GetComponent<Button>() || col.GetComponent<DragAndDrop>()));
			return;
		}
		if (aiming)
		{
			weapon.lookPosition = point;
			Attack();
		}
		aiming = false;
	}

	/// <summary>
	/// Fires the active weapon at its lookPosition when its cooldown is over and a shot is loaded.
	/// </summary>
	public override void Attack()
	{
		if (!weapon || !weapon.isReady() || (quiver && quiver.currentAmmo <= 0))
			return;

		weapon.transform.LookAt(weapon.lookPosition);
		if (weapon is SocketWeapon)
			((SocketWeapon)weapon).chargePower = 1;
		weapon.Fire(weapon.transform);
		if (quiver)
			quiver.DecrementCharges();
	}

	public override void ReceiveDamage(float damage, bool isCritical)
	{
		if (IsDead)
			return;

		Armor armor = GetComponentInChildren<Armor>();
		if (armor)
		{
			armor.OnReceiveDamage(damage);
			return;
		}

		base.ReceiveDamage(damage, isCritical);
		if (AchievementsController.Instance != null)
		{
			if (IsDead)
				AchievementsController.Instance.OnEvent(AchievementEvents.OnPlayerDied);
			else
				AchievementsController.Instance.OnEvent(AchievementEvents.OnPlayerWounded, hp);
		}
	}

	public override void Die()
	{
		base.Die();
		// The end window then offers the ConsumeWindow, as the hero is dead.
		GameObject endWindowBtn = GameObject.Find("EndWindowActivator");
		if (endWindowBtn)
			endWindowBtn.GetComponent<Button>().Press();
	}

	void OnDrag()
	{
		dragging = true;
		aiming = false;
	}

	void OnDrop()
	{
		dragging = false;
	}

	void OnCasting(Sprite potion)
	{
		// The hero's cast animation plays while the potion waits above it.
		if (animParameters.Contains("Cast"))
			anim.SetTrigger("Cast");
	}

	void OnChargesChange()
	{
		UpdateWeapon();
	}

	void OnSkillsUpdate()
	{
		UpdateWeapon();
	}

	void OnSkillUse()
	{
		Attack();
	}
}
