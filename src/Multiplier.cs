/*
 * Gives this object's Charge an initial power boost when it starts: a damage roll between the min
 * and max of the bow's saved level (5 for non-bows), times the multiplier of the saved PowerArrows
 * level.
 */
using UnityEngine;

[System.Serializable]
public class MyKeyValuePair
{
	public float seconds;
	public int count;
}

public class Multiplier : MonoBehaviour 
{
	public MultiplierLevel[] levels;
	public Weapon weaponToMultiply;

	void Start()
	{
		 
		int level = 0, bowLevel = 0;
		string levelKey = "PowerArrows.level";
		if(PlayerPrefs.HasKey(levelKey)) 
		{
			int savedLevel = PlayerPrefs.GetInt(levelKey);
			if(savedLevel >= 0 && savedLevel < levels.Length)
				level = PlayerPrefs.GetInt(levelKey);
		}

		if(weaponToMultiply is Bow)
		{
			string key = weaponToMultiply.transform.name + ".level";
			if(PlayerPrefs.HasKey(key))
			{
				int savedLevel = PlayerPrefs.GetInt(key);
				if(savedLevel >= 0 && savedLevel < (weaponToMultiply as Bow).levels.Length)
					bowLevel = PlayerPrefs.GetInt(key);
			}
		}

		float power = 5f;
		if(weaponToMultiply is Bow)
			power = Random.Range((weaponToMultiply as Bow).levels[bowLevel].minDamage, (weaponToMultiply as Bow).levels[bowLevel].maxDamage);

		print(level);

		// Example: a roll of 12 with a level multiplier of 1.5 adds 18. Saved levels outside their
		// arrays fall back to level 0.
		transform.GetComponent<Charge>().IncreasePower(power * levels[level].multiplier);
	}

}
