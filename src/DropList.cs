/*
 * Filters the serialized drop list down to entries whose item is a currently equipped weapon or
 * charge, matched by the last '/' segment of each saved path.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class DropObj {
	public Transform item;
	public int count;
	public float chance;
}

public class DropList : MonoBehaviour {
	
	public List<DropObj> dropItems;

	void Start () {
		List<string> chargesFromEquip = new List<string>();
		List<string> weaponsFromEquip = new List<string>();
		if ( PlayerPrefs.HasKey("EquippedCharges") ) { 
			string[] items = PlayerPrefs.GetString("EquippedCharges").Split(new char[]{'|'}, StringSplitOptions.RemoveEmptyEntries);
			foreach( string item in items ) {
				string[] data = item.Split(new char[]{'/'}, StringSplitOptions.RemoveEmptyEntries);
				// Only the name after the last '/' is compared, so "Prefabs/Charges/A" matches an
				// item named A; "empty" slots are ignored.
				string itemName = data[data.Length-1];
				if ( itemName != "empty") chargesFromEquip.Add(itemName);
			}

		}
		
		if ( PlayerPrefs.HasKey("EquippedWeapon") ) { 
			string[] items = PlayerPrefs.GetString("EquippedWeapon").Split(new char[]{'|'}, StringSplitOptions.RemoveEmptyEntries);
			foreach( string item in items ) {
				string[] data = item.Split(new char[]{'/'}, StringSplitOptions.RemoveEmptyEntries);
				string itemName = data[data.Length-1];
				if ( itemName != "empty") weaponsFromEquip.Add(itemName);
			}
		}

		for ( int i=0; i < dropItems.Count; i++ ) {
			Transform tf = dropItems[i].item;
			if ( tf ) {
				Item item = tf.GetComponent<Item>();
				if ( item ) {

					if ( (item is Weapon) && weaponsFromEquip.Contains(tf.name) ) continue;
					if ( (item is Charge) && chargesFromEquip.Contains(tf.name) ) continue;
				
				}

			}
				
			// Entries with no Transform, no Item, or no equipped match are removed; i-- keeps the
			// index on the element that shifted into place.
			dropItems.RemoveAt(i);
			i--;
		}
		
	}

}
