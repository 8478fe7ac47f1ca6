/*
 * Consuming inside a scene that contains a Shop object writes the Energy pref. Elsewhere it
 * refills the Hero's hp to GetMaxHp().
 */
using UnityEngine;

public class RestorePotion : Consumable 
{
	public RestorePotion(){}

	public override void Consume ()
	{
		// Если это магазин
		if(GameObject.Find("Shop"))
		{
			PlayerPrefs.SetFloat("Energy", 30 - 12);	
		}
		else
		{
			Hero hero = GameObject.Find("Hero").GetComponent<Hero>();
			if(hero)
			{
				hero.hp = hero.GetMaxHp();	
			}
		}
		
	}
}
