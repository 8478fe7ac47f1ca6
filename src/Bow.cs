/*
 * Bow reads its level from a PlayerPrefs entry keyed by its own transform name, and it rolls hit
 * damage from that level's damage range.
 */
using UnityEngine;

public class Bow : SocketWeapon
{	

	public WeaponLevel[] levels;
	public float powerShotMultiplier = 2.0f;
	public float timeToPowerShot = 1.0f;

	public override float GetDamage()
	{
		if (currentLevel < 0 || currentLevel > levels.Length - 1)
		{
			currentLevel = 0;
		}

		return Random.Range(levels[currentLevel].minDamage, levels[currentLevel].maxDamage);
	}

	protected override void Start()
	{
		base.Start();

		// A missing or out-of-range saved level falls back to level 0, for example 5 when there
		// are three levels.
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
	}
}
