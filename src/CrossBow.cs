/*
 * CrossBow loads its level from PlayerPrefs and copies that level's spike count and secondary
 * damage onto the spikes prototype. It fires through SocketWeapon's Fire overload that takes a
 * damage argument, adding the level's main damage. PilerLevel holds those per-level numbers.
 */
using UnityEngine;

[System.Serializable]
public class PilerLevel : Level
{
	public float mainDamage;
	public float subDamage;
	public int spikesCount;
}

public class CrossBow : SocketWeapon 
{
	public PilerLevel[] levels;

	public CrossBowSpikes spikesPrototype;

	public float cellRadius;
	private float pixelRadius;
	/// <summary>
	/// Inside CrossBow the name currentLevel refers to this field, not to Weapon's currentLevel
	/// property.
	/// </summary>
	private int currentLevel;

	private AudioSource audioSource;

	protected override void Start()
	{
		base.Start();

		Global global = GameObject.Find("global").GetComponent<Global>();
		// cellSize is read as a percentage of screen width. A width of 1000 and a cellSize of 5
		// give 50 pixels per cell, so a cellRadius of 2 gives a pixelRadius of 100.
		float pixelSize = Screen.width * (global.cellSize/100);
		pixelRadius = pixelSize * cellRadius;

		currentLevel = GetCurrentLevel();

		// The level data is written onto the prototype once, not per shot, so it applies to every
		// later shot.
		spikesPrototype.spikesCount = levels[currentLevel].spikesCount;
		spikesPrototype.spikesDamage = levels[currentLevel].subDamage;
		audioSource = GetComponent<AudioSource>();
	}

	public override void Fire(Transform location)
	{
		if (audioSource != null)
		{
			audioSource.Play ();
		}
		// The sound plays on every call, even while the cooldown is still running.
		if (cooldown_timer >= cooldown)
		{
			Vector3 pointPosition = Camera.main.WorldToScreenPoint(lookPosition);

			Vector3 minPos = new Vector3(pointPosition.x, pointPosition.y);
			Vector3 maxPos = new Vector3(pointPosition.x, pointPosition.y);

			float t = 1.0f;

			float scaleY = Mathf.Lerp(minPos.y, maxPos.y, t);
			pointPosition.y = scaleY;

			Vector3 target = Camera.main.ScreenToWorldPoint(pointPosition);

			GameObject looker = new GameObject();
			looker.transform.position = transform.position;
			looker.transform.LookAt(target);
			// A fixed full charge is used, and the temporary looker supplies the launch direction
			// from the weapon toward the aim point.
			chargePower = 1f;

			Fire (looker.transform, transform.position, chargePrototype, levels[currentLevel].mainDamage);

			cooldown_timer = cooldown;
			Destroy(looker.gameObject);
			cooldown_timer = 0.0f;
		}	
	}

	/// <summary>
	/// Returns the saved level as stored, or 0 when no entry exists.
	/// </summary>
	private int GetCurrentLevel()
	{
		int level = 0;

		if (PlayerPrefs.HasKey(gameObject.name+ ".level"))
		{
			level = PlayerPrefs.GetInt(gameObject.name+ ".level");
		}

		return level;
	}
}
