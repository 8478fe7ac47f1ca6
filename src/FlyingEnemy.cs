/*
 * A flying character that wanders between random on-screen waypoints. Start turns the percent
 * settings into pixels and sets the first waypoint to the current position. Each Move call either
 * asks Fly for a new waypoint or drops an overshot one, and Fly aims the rigidbody's velocity at
 * it.
 */
using UnityEngine;


/// <summary>
/// Класс летающего врага.
/// </summary>
public class FlyingEnemy : GameCharacter, IEnemy
{
	/// <summary>
	/// Полётный радиус.
	/// </summary>
	public float flightRadius;
	private Vector3 waypoint;
	private float oldDistance;

	public float attackCooldown;
	public float attackDeflection;
	private float attackTimer;

	void Start()
	{
		base.Start();
		
		Physics2D.IgnoreLayerCollision(9, 9);
		Physics2D.IgnoreLayerCollision(9, 8);

		// With the waypoint at the current position, the first Move call goes straight to Fly.
		waypoint = transform.position;
		
		flightRadius = Screen.width * (flightRadius / 100f);
		attackDeflection = Screen.width * (attackDeflection / 100f);
		
		attackTimer = 0;

		weapon = transform.FindChild("Weapon").GetComponent<Weapon>();
	}

	protected override void Update()
	{
		if (!paused)
		{
			base.Update();
		}
	}

	/// <summary>
	/// Перемещение.
	/// </summary>
	public void Move()
	{
		if (Vector3.Distance(transform.position, waypoint) < 0.01f)
		{
			Fly();
		}
		else if (Vector3.Distance(transform.position, waypoint) > oldDistance)
		{
			waypoint = transform.position;
		}
		oldDistance = Vector3.Distance(transform.position, waypoint);
	}

	private void Fly()
	{
		Vector3 screenPoint = Camera.main.WorldToScreenPoint(transform.position);
		float randomX = Random.Range(screenPoint.x - flightRadius, screenPoint.x + flightRadius);
		float randomY = Random.Range(screenPoint.y - flightRadius, screenPoint.y + flightRadius);
		
		// For example, on a 1000-pixel-wide screen a randomX of 150 is raised to 200.
		if (randomX < Screen.width * 0.2f)
		{
			randomX = Screen.width * 0.2f;
		}
		else if (randomX > Screen.width * 0.8f)
		{
			randomX = Screen.width * 0.8f;
		}
		
		if (randomY < Screen.height * 0.6f)
		{
			randomY = Screen.height * 0.6f;
		}
		else if (randomY > Screen.height * 0.9f)
		{
			randomY = Screen.height * 0.9f;
		}
		
		screenPoint = new Vector3(randomX, randomY, screenPoint.z);
		waypoint = Camera.main.ScreenToWorldPoint(screenPoint);
		transform.LookAt(waypoint);
		
		GetComponent<Rigidbody2D>().velocity = transform.TransformDirection(new Vector3(0, 0, speed));
		transform.rotation = new Quaternion (0f, 0f, 0f, 1f);
	}
}
