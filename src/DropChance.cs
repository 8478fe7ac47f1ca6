/*
 * Runs once on start and keeps the object only if a 0–99 roll lands strictly between 0 and the
 * item's dropChance, for example 1–29 for 30; then it removes itself.
 */
using UnityEngine;

public class DropChance : MonoBehaviour {
	
	private int dropChance;
	
	void Start () {
		InventoryItem inventory = GetComponent<InventoryItem>();
		if ( inventory && inventory.obj ) {
			Item item = inventory.obj.GetComponent<Item>();
			if ( item ) {
				dropChance = item.dropChance;
				int roll = Random.Range(0, 100);
				if ( roll <= 0 || roll >= dropChance ) { 
					Destroy(gameObject);
				}
			}
		}
		Destroy(this);
	}
	
}
