/*
 * Sling fires one charge from the weapon and then drops extra projectiles from above around the
 * aim point. Start loads the level the same way Bow does. Fire aims, spawns the main charge when
 * the cooldown allows, and calls Lauch. Lauch draws a projectile count from the level, caps it by
 * the saved charge stock and deducts it, and moves the sling to each spawn point while spawning.
 */
using UnityEngine;

[System.Serializable]
public class SlingLevel : Level
{
	public float minDamage;
	public float maxDamage;
	public int minProjectiles;
	public int maxProjectiles;
	public float scatterWidth = 2.0f;
}

public class Sling : SocketWeapon 
{
	public SlingLevel[] levels;

	private GameObject hero;

	private Vector2 startPos;
	private Vector2 targetPos;
	private float elapsedTime;
	private float flyTime = 0.66f;
	private float lerpPos;
	private bool casted;

	private float speed =  2f;

	protected override void Start()
	{
		base.Start();
		if (PlayerPrefs.HasKey(transform.name + ".level"))
		{
			int level = PlayerPrefs.GetInt(transform.name + ".level");
			if (level >= 0 && level < levels.Length)
			{
				currentLevel = PlayerPrefs.GetInt(transform.name + ".level");
			}
			else
			{
				currentLevel = 0;
			}
		}
		else
		{
			currentLevel = 0;
		}
		
		hero = GameObject.Find("Hero"); 
	}

	public override float GetDamage()
	{
		if (currentLevel < 0 || currentLevel > levels.Length - 1)
		{
			currentLevel = 0;
		}

		return Random.Range(levels[currentLevel].minDamage, levels[currentLevel].maxDamage);
	}

	public override void Fire(Transform location)
	{
		if (audio != null && cooldown_timer >= cooldown)
		{
			audio.Play ();
		}
		transform.LookAt(lookPosition);
		float heroOffset = lookPosition.x - transform.position.x;

		if (cooldown_timer >= cooldown)
		{
			// An aim point less than 4 units to the right of the sling is replaced by the world
			// point at the bottom centre of the screen.
			if (heroOffset < 4)
			{
				lookPosition = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, 0));
				transform.LookAt(lookPosition);
			}
			Vector2 endPos = new Vector2(transform.position.x + 0.2f, 2f);
			transform.LookAt(endPos);

			Rigidbody2D clone = (Instantiate(chargePrototype, location.position, Quaternion.identity) as Transform).GetComponent<Rigidbody2D>();
			clone.name = chargePrototype.name;
			// The main charge flies at twice the normal speed, with mass 0 and a 2 second
			// lifetime.
			clone.velocity = location.TransformDirection(new Vector3(0, 0, GetAttackSpeed()*chargePower*2));

			Vector3 pos = clone.transform.position + Physics.gravity;
			clone.gameObject.GetComponent<Charge>().IgnoreSelfCollisions();
			clone.GetComponent<Charge>().lifeTime = 2.0f;
			clone.GetComponent<Charge>()._lifeTime = 2.0f;
			clone.mass = 0;
			Lauch(lookPosition, location);

			cooldown_timer = 0.0f;
		}
		else
		{
		}
	}

	private void Update()
	{
	}

	private void Lauch(Vector2 targetDir, Transform location)
	{
		Vector2 heroPos = transform.position;
		// Unity's int Random.Range excludes its max, so min 3 and max 6 give 3 to 5. With 4 saved
		// charges, a roll of 5 becomes 4 and leaves 0 stored.
		int count = Random.Range(levels[currentLevel].minProjectiles, levels[currentLevel].maxProjectiles);
		int cap = PlayerPrefs.GetInt(transform.name + ".charges");
		if (count > cap)
		{
			count = cap;
		}
		PlayerPrefs.SetInt(transform.name + ".charges", cap-count);
		for (int i = 0; i < count; i++)
		{
			// Each drop lands within scatterWidth of the aim x at y -2, and it starts 2 to 4 units
			// to the left of that point and 15 to 19 units up. A width of 2 with aim x 10 gives
			// landing x from 8 to 12.
			Vector2 scatterPos = new Vector2(Random.Range(targetDir.x-levels[currentLevel].scatterWidth, targetDir.x+levels[currentLevel].scatterWidth), -2);
			Vector2 pos = new Vector2(Random.Range(scatterPos.x - 2, scatterPos.x - 4), Random.Range(15, 20));
			transform.position = pos;
			transform.LookAt(scatterPos);
			Rigidbody2D clone = (Instantiate(chargePrototype, pos, location.rotation) as Transform).GetComponent<Rigidbody2D>();
			clone.transform.LookAt(scatterPos);
			clone.name = chargePrototype.name;
			clone.velocity = location.transform.TransformDirection(new Vector3(0, 0, GetAttackSpeed()*chargePower));
			clone.gravityScale = 1;
			clone.gameObject.GetComponent<Charge>().IgnoreSelfCollisions();
			clone.transform.rotation = Quaternion.identity;
			float damage = Random.Range(levels[currentLevel].minDamage, levels[currentLevel].maxDamage);
			clone.GetComponent<Charge>().IncreasePower(damage);
		}
		// The sling is moved to each spawn point so it can aim from there, so its position is
		// restored after the loop.
		transform.position = heroPos;
	}
}
