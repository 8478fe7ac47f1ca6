/*
 * A flying Enemy with three behaviour states. While Moving it follows waypoints and counts down an
 * attack cooldown. In Attacking it dives at the hero, deals damage on reaching or overshooting,
 * and returns to Moving. The OnAssemble message sends it toward a point with its colliders off and
 * deactivates it there. On death it stops, can fade its sprites, and deactivates.
 */
using UnityEngine;

public class Bat : Enemy
{
	public float maxTargetDistance = 0.8f;
	public float attackStateSpeedFactor;
	public bool randomCooldown;

	private Hero hero;
	private bool isFlyingToHero;
	private float attackStateSpeed;
	private Vector2 prevPos, target;
	private SpriteRenderer[] sprites;
	Vector2 oldPos;
	Direction dir;
	/// <summary>
	/// Lets Start run once, because OnAssemble calls it directly before Unity does.
	/// </summary>
	bool started;
	private Transform spriteObj;

	private BehaviorState state = BehaviorState.Moving;

	public override void Start ()
	{
		if (started) {
			return;
		}

		base.Start ();
		this.lifeTime = 99999;
		animator = this.GetComponentInChildren<Animator>();
		if (randomCooldown) {
			// With randomCooldown, the wait is between 1x and 2x attackCooldown, e.g. 2 to 4 s for
			// 2.
			_attackCooldown = UnityEngine.Random.Range (attackCooldown, attackCooldown * 2f);
		} else {
			_attackCooldown = attackCooldown;
		}
		GameObject heroObj = GameObject.Find ("Hero");
		hero = heroObj.GetComponent<Hero> ();
		this.attackStateSpeed = attackStateSpeedFactor * speed;
		spriteObj = transform.FindChild ("Sprite");

		global = GameObject.Find ("global").GetComponent<Global> ();

		started = true;
	}

	protected override void Update ()
	{
		if (paused) {
			// Pinning the waypoint to the current spot makes Fly call base.Fly on resume, since
			// the distance is then 0.
			if (this.GetComponent<Rigidbody2D> ().velocity != Vector2.zero) {
				this.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
			}
			waypoint = transform.position;
			return;
		}

		if (!IsDead)
		{
			switch (state)
			{
			case BehaviorState.Moving:
				if (_attackCooldown > 0)
					_attackCooldown -= Time.deltaTime;
				else
				{
					state = BehaviorState.Attacking;
					if (randomCooldown) {
						_attackCooldown = UnityEngine.Random.Range (attackCooldown, attackCooldown * 2f);
					} else {
						_attackCooldown = attackCooldown;
					}
				}
				this.Fly();
				break;
			case BehaviorState.Attacking:
				if (!isFlyingToHero)
					this.FlyToHero();
				// Counts as a hit within maxTargetDistance or once the bat gets farther than last
				// frame, that is, after passing the hero: 0.9 then 1.1 is a hit though never under
				// 0.8.
				if (Vector2.Distance(transform.position, hero.transform.position) < maxTargetDistance ||
				    Vector2.Distance(transform.position, hero.transform.position) > Vector2.Distance(prevPos, hero.transform.position)) {
					hero.ReceiveDamage(this.damage);
					isFlyingToHero = false;
					state = BehaviorState.Moving;
				}
				prevPos = transform.position;
				break;
			case BehaviorState.Assembling:
				// The same arrival test applies to the assemble target; returning skips
				// CheckDirection and the hp check for the deactivated bat.
				if (Vector2.Distance(transform.position, target) < maxTargetDistance ||
				    Vector2.Distance(transform.position, target) > Vector2.Distance(prevPos, target)) {
					this.gameObject.SetActive(false);
					return;
				}
				prevPos = transform.position;
				break;
			}

			CheckDirection ();

			if (hp <= 0)
			{
				this.Die();
			}
		}
		else
		{
			if (enableFading)
			{
				Color c = Color.white;
				// Alpha drops by fadeSpeed per frame; c ends holding the last live sprite's
				// colour, and the bat deactivates once that alpha reaches 0.
				for (int i = 0; i < sprites.Length; i++) {
					if (sprites[i]) {
						c = sprites[i].color;
						c.a -= fadeSpeed;
						sprites[i].color = c;
					}
				}

				if (c.a <= 0f)
					this.gameObject.SetActive(false);
			}
		}
	}

	protected override void Fly ()
	{
		// waypointDistance keeps last frame's distance to the waypoint; if that grows, the bat was
		// pushed off course and stops at its position.
		float oldDist = waypointDistance;
		if (Vector3.Distance(transform.position, waypoint) < 0.05f)
		{
			base.Fly();
		}
		else if (Vector3.Distance(transform.position, waypoint) > oldDist)
		{
			waypoint = transform.position;
		}
		waypointDistance = Vector3.Distance(transform.position, waypoint);
	}
	
	private void FlyToHero()
	{
		transform.LookAt (hero.transform);
		// LookAt points local z at the hero so the velocity heads there; the rotation is then
		// reset to keep the sprite upright while the velocity stays.
		this.GetComponent<Rigidbody2D>().velocity = transform.TransformDirection(new Vector3(0f, 0f, Mathf.Abs (attackStateSpeed) * 100));
		transform.rotation = new Quaternion (0, 0, 0, 1);
		isFlyingToHero = true;
		prevPos = transform.position;
	}

	private void OnAssemble (Vector2 target) {
		Start ();
		transform.LookAt (target);
		this.GetComponent<Rigidbody2D> ().velocity = transform.TransformDirection (new Vector3 (0f, 0f, Mathf.Abs (this.speed) * 100));
		transform.rotation = new Quaternion (0, 0, 0, 1);
		prevPos = transform.position;
		state = BehaviorState.Assembling;
		this.target = target;
		// With colliders off, the assembling bat no longer collides with anything on its way.
		foreach (Collider2D col in this.GetComponentsInChildren<Collider2D>()) {
			col.enabled = false;
		}
	}

	/// <summary>
	/// Message form taking target and speed.
	/// </summary>
	private void OnAssemble (object[] args)
	{
		Start ();
		transform.LookAt ((Vector2)args[0]);
		this.GetComponent<Rigidbody2D> ().velocity = transform.TransformDirection (new Vector3 (0f, 0f, Mathf.Abs ((float)args[1]) * 100));
		transform.rotation = new Quaternion (0, 0, 0, 1);
		prevPos = transform.position;
		state = BehaviorState.Assembling;
		// args[0] must be a Vector2 target and args[1] a float speed; other types throw
		// InvalidCastException.
		this.target = (Vector2)args[0];
		foreach (Collider2D col in this.GetComponentsInChildren<Collider2D>()) {
			col.enabled = false;
		}
	}

	public override void Die ()
	{
		this.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0f, 0f);
		base.Die ();
		
		sprites = this.GetComponentsInChildren<SpriteRenderer> ();
		
		// Deactivation comes after 0.5 s even if fading is unfinished.
		Invoke ("DestroySelf", 0.5f);
		switch (dir) {
		case Direction.Left:
			spriteObj.transform.localPosition = new Vector2(-1, spriteObj.transform.localPosition.y);
			break;
		case Direction.Right:
			spriteObj.transform.localPosition = new Vector2(0, spriteObj.transform.localPosition.y);
			break;
		}
	}

	void CheckDirection()
	{
		// Facing changes only when the horizontal direction flips; negative x scale mirrors the
		// bat while it moves right.
		if (transform.position.x > oldPos.x) {
			if (dir == Direction.Left) {
				dir = Direction.Right;
				transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, transform.localScale.z);
				spriteObj.transform.localPosition = new Vector2(1, spriteObj.transform.localPosition.y);
			}
		} else if (transform.position.x < oldPos.x) {
			if (dir == Direction.Right) {
				dir = Direction.Left;
				transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
				spriteObj.transform.localPosition = new Vector2(1, spriteObj.transform.localPosition.y);
			}
		}

		oldPos = transform.position;
	}

	private void DestroySelf()
	{
		this.gameObject.SetActive(false);
	}
}
