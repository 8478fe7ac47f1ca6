/*
 * At start, rolls a random damage between the Bow's min and max for the level saved under "<weapon
 * name>.level" and adds it through Charge.IncreasePower. A missing or out-of-range saved level
 * falls back to 0, and a non-Bow weapon adds 0.
 */
using UnityEngine;

public class AddWeaponDamage : MonoBehaviour {

	public Weapon weapon;

	void Start ()
	{
		int level = 0;
		float damage = 0;

		if(weapon is Bow)
		{
			Bow bow = (Bow)weapon;
			
			if(PlayerPrefs.HasKey(weapon.transform.name + ".level"))
			{
				int playerLevel = PlayerPrefs.GetInt(weapon.transform.name + ".level");
				if(playerLevel >= 0 && playerLevel < bow.levels.Length)
				{
					level = PlayerPrefs.GetInt(weapon.transform.name + ".level");
				}
			}
			
			damage = Random.Range(bow.levels[level].minDamage, bow.levels[level].maxDamage);
		}
		
		Charge charge = GetComponent<Charge>();
		if(charge)
		{
			charge.IncreasePower(damage);
		}
	}
}
