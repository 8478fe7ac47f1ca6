/*
 * SocketWeapon launches charge prefabs as 2D rigidbodies and fills the weapon skill panel with the
 * charges the player has unlocked. Most Fire overloads follow one path: check the cooldown,
 * instantiate the charge at the given transform, and set velocity from GetAttackSpeed times
 * chargePower. They then add damage through Charge.IncreasePower, restart cooldown_timer, set a
 * layer and make the clone ignore its own collisions. chargePower is a public value set from
 * outside, and most overloads clear it and ChargingTime after a shot.
 */
using UnityEngine;
using System.Collections.Generic;

public class SocketWeapon : Weapon
{
	public	float chargePower;
	public	Transform chargePrototype;

	public Transform[] chargesSet;

	protected AudioSource audio;

	protected override void Start()
	{
		base.Start();
		UpdateSkillPanel ();
		audio = GetComponent<AudioSource>();
	}

	public override float GetDamage()
	{
		return base.GetDamage();
	}

	public float GetDamage(Transform charge)
	{
		// base.GetDamage() binds to Weapon's version, which returns 0, so the result here is the
		// charge's own damage regardless of any subclass override.
		return base.GetDamage () + charge.GetComponent<Charge>().GetDamage();
	}

	public override float GetAttackSpeed()
	{
		float chargeSpeed = 0;

		// With no charge prototype the charge speed stays 0.
		if (chargePrototype) {
			chargeSpeed = chargePrototype.GetComponent<Charge>().GetSpeed();
		}

		float cellSize = GameObject.Find("global").GetComponent<Global>().cellSize;
		float speed = base.GetAttackSpeed() + chargeSpeed * cellSize;
		Vector3 p1 = Camera.main.ScreenToWorldPoint(new Vector3(0, 0)); 
		Vector3 p2 = Camera.main.ScreenToWorldPoint(new Vector3(1, 0));
		float distOnePixel = Vector3.Distance(p1,p2);
		float fps = GameObject.Find("fps").GetComponent<fps>().framesPerSecond;
		speed = speed * distOnePixel / fps * -1;

		// The returned value is attackSpeed plus the charge speed, so 10 and 5 give 15.
		return base.GetAttackSpeed() + chargeSpeed;
	}

	public override void Fire(Transform location)
	{
		// The sound plays only when the shot actually goes out.
		if (cooldown_timer >= cooldown)
		{
			if (audio != null)
			{
				audio.Play ();
			}
			Rigidbody2D clone = (Instantiate(chargePrototype, location.position, location.rotation) as Transform).GetComponent<Rigidbody2D>();
			// A charge with an ArrowVolley component is left as spawned; no velocity, damage,
			// layer or cooldown restart is applied to it here.
			if (clone.GetComponent<ArrowVolley>()) {
				return;
			}
			float attackSpeed = GetAttackSpeed();
			clone.name = chargePrototype.name;
			// Velocity points along the launch transform's local z axis, scaled by attackSpeed and
			// chargePower.
			clone.velocity = location.TransformDirection(new Vector3(0, 0, attackSpeed * chargePower));
			Vector2 forceValue = clone.velocity;
			// Keeps a shot from leaving nearly still: if the x speed is under 75% of attackSpeed
			// and y under 10, the larger axis is forced to attackSpeed in its own direction. Example:
			// attackSpeed 20, velocity (5, 3) becomes (20, 3), and (-3, -5) becomes (-3, -20).
			if (Mathf.Abs(forceValue.x) < attackSpeed * 0.75f && Mathf.Abs(forceValue.y) < 10){
				if (Mathf.Abs(forceValue.x) > Mathf.Abs(forceValue.y)) {
					forceValue.x = forceValue.x < 0 ? -attackSpeed : attackSpeed;
				} else {
					forceValue.y = forceValue.y < 0 ? -attackSpeed : attackSpeed;
				}
				clone.velocity = forceValue;
			}
			clone.velocity = forceValue;
			Vector3 pos = clone.transform.position + Physics.gravity;
			clone.transform.LookAt(pos);

			float damage = GetDamage();
			clone.gameObject.GetComponent<Charge>().IncreasePower(damage);

			cooldown_timer = 0.0f;
			clone.gameObject.layer = this.gameObject.layer;
			clone.gameObject.GetComponent<Charge>().IgnoreSelfCollisions();
			// The rotation is reset to identity after the LookAt, so the clone ends up unrotated.
			clone.transform.rotation = new Quaternion(0,0,0,1);
			ChargingTime = 0;
		}
	}

	public override void Fire(Transform location, Vector3 target, Transform charge)
	{
		if (cooldown_timer >= cooldown)
		{
		
			Rigidbody2D clone = (Instantiate(charge, location.position, location.rotation) as Transform).GetComponent<Rigidbody2D>();
			clone.name = charge.name;
			clone.velocity = location.TransformDirection(new Vector3(0, 0, GetAttackSpeed()*chargePower));
			Vector3 pos = clone.transform.position + Physics.gravity;
			clone.transform.LookAt(target);
			clone.gameObject.GetComponent<Charge>().IncreasePower(GetDamage(charge));
			cooldown_timer = 0.0f;
			clone.gameObject.layer = this.gameObject.layer;
			clone.gameObject.GetComponent<Charge>().IgnoreSelfCollisions();
			clone.transform.rotation = new Quaternion(0,0,0,1);
			chargePower = 0;
			ChargingTime = 0;
		}
	}

	public void Fire(Transform location, Vector3 target, Transform charge, float damage)
	{
		if (cooldown_timer >= cooldown)
		{
			
			Rigidbody2D clone = (Instantiate(charge, location.position, location.rotation) as Transform).GetComponent<Rigidbody2D>();
			clone.name = charge.name;
			clone.velocity = location.TransformDirection(new Vector3(0, 0, GetAttackSpeed()*chargePower));
			Vector3 pos = clone.transform.position + Physics.gravity;
			clone.transform.LookAt(target);
			// The extra damage argument is added on top of the charge's own damage; CrossBow uses
			// it to pass its level's main damage.
			clone.gameObject.GetComponent<Charge>().IncreasePower(GetDamage(charge) + damage);
			cooldown_timer = 0.0f;
			clone.gameObject.layer = this.gameObject.layer;
			clone.gameObject.GetComponent<Charge>().IgnoreSelfCollisions();
			clone.transform.rotation = new Quaternion(0,0,0,1);
			chargePower = 0;
			ChargingTime = 0;
		}
	}

	public override void Fire(Transform location, Vector3 target, Transform charge, int layerIndex, bool hasCooldown)
	{
		// With hasCooldown false the shot fires regardless of the timer, and a null charge fires
		// nothing and leaves the timer untouched.
		if (cooldown_timer >= cooldown || !hasCooldown)
		{
			if (charge) {
				Rigidbody2D clone = (Instantiate(charge, location.position, location.rotation) as Transform).GetComponent<Rigidbody2D>();
				clone.name = charge.name;
				clone.velocity = location.TransformDirection(new Vector3(0, 0, GetAttackSpeed()*chargePower));
				Vector3 pos = clone.transform.position + Physics.gravity;
				clone.transform.LookAt(target);
				clone.gameObject.GetComponent<Charge>().IncreasePower(GetDamage(charge));
				cooldown_timer = 0.0f;
				clone.gameObject.layer = layerIndex;
				clone.gameObject.GetComponent<Charge>().IgnoreSelfCollisions();
				clone.transform.rotation = new Quaternion(0,0,0,1);
				ChargingTime = 0;
			}
		}
	}

	public override void Fire(Vector3 startPos, Vector3 target, Transform charge)
	{

	}
	public override void Fire(Transform location, Vector3 target)
	{
		if (cooldown_timer >= cooldown)
		{
			Rigidbody2D clone = (Instantiate(chargePrototype, location.position, location.rotation) as Transform).GetComponent<Rigidbody2D>();
			clone.name = chargePrototype.name;
			// The clone is turned toward the target first, so its velocity follows the clone's own
			// forward axis toward the target rather than the location's facing.
			clone.transform.LookAt(target);
			clone.velocity = clone.transform.TransformDirection(new Vector3(0, 0, GetAttackSpeed() * chargePower));
			clone.gameObject.GetComponent<Charge>().IncreasePower(GetDamage());
			cooldown_timer = 0.0f;
			clone.gameObject.layer = this.gameObject.layer;
			clone.gameObject.GetComponent<Charge>().IgnoreSelfCollisions();
			clone.transform.rotation = new Quaternion(0,0,0,1);
			chargePower = 0;
			ChargingTime = 0;
		}
	}

	public override void Fire(Transform location, Vector3 target, int layerIndex)
	{
		if (cooldown_timer >= cooldown)
		{
			Rigidbody2D clone = (Instantiate(chargePrototype, location.position, location.rotation) as Transform).GetComponent<Rigidbody2D>();
			clone.name = chargePrototype.name;
			clone.transform.LookAt(target);
			clone.velocity = clone.transform.TransformDirection(new Vector3(0, 0, GetAttackSpeed() * chargePower));
			clone.gameObject.GetComponent<Charge>().IncreasePower(GetDamage());
			cooldown_timer = 0.0f;
			clone.gameObject.layer = this.gameObject.layer;
			clone.gameObject.GetComponent<Charge>().IgnoreSelfCollisions();
			clone.transform.rotation = new Quaternion(0,0,0,1);
			chargePower = 0;
			ChargingTime = 0;
			// The layer ends as layerIndex, replacing the weapon's layer set earlier.
			clone.gameObject.layer = layerIndex;
		}
	}

	public override void ResetCooldown()
	{
		// Weapon's version sets the timer to 0, but this sets it to cooldown, so the weapon is
		// ready at once.
		cooldown_timer = cooldown;
	}

	private void UpdateSkillPanel()
	{
		// A weapon whose transform is named Weapon leaves the panel untouched.
		if (transform.name != "Weapon") {
			Transform panel = GameObject.Find ("GUI").transform.FindChild ("WeaponSkills");
			List<Transform> _slots = new List<Transform> ();
			// Every SkillSlot child is hidden first and collected in child order, so only the
			// slots refilled below end up visible.
			foreach (Transform slot in panel) {
				if (slot.name == "SkillSlot") {
					slot.gameObject.SetActive (false);
					_slots.Add (slot);
				}
			}
			if (chargesSet == null) {
				return;
			}
			int currentSlot = 0;
			// At most the first four charges are considered, and null or locked charges are
			// skipped without using a slot. The panel needs a SkillSlot child for each index
			// reached.
			for (int i = 0; i < chargesSet.Length && i<4; i++) {
				Transform panelSlot = _slots [currentSlot];
				if (chargesSet [i]) {
					int locked = 1;
					// With no saved lock state, a charge with unlockCost 0 is saved and treated as
					// unlocked, and any other charge is saved as locked.
					if (PlayerPrefs.HasKey (chargesSet [i].name + ".locked")) {
						locked = PlayerPrefs.GetInt (chargesSet [i].name + ".locked");
					} else if (chargesSet [i].GetComponent<Item> ().unlockCost == 0) { 
						PlayerPrefs.SetInt (chargesSet [i].name + ".locked", 0);
						locked = 0;
					} else {
						PlayerPrefs.SetInt (chargesSet [i].name + ".locked", 1);
					}
					if (locked == 0) {
						panelSlot.gameObject.SetActive (true);
						panelSlot.GetComponent<EquipCharges> ().chargePrototype = chargesSet [i];
						panelSlot.GetComponentInChildren<SpriteRenderer> ().sprite = chargesSet [i].GetComponent<Item> ().icon;	
						panelSlot.GetComponent<EquipCharges> ().character = GameObject.Find ("Hero").GetComponent<Hero> ();
						// The first unlocked charge becomes the active one.
						if (currentSlot == 0) {
							panelSlot.GetComponent<EquipCharges> ().Activate ();
						}
						currentSlot++;
					}
				}
			}
		}
	}
}
