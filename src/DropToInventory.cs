/*
 * Adds a dropped weapon or charge to the matching equipped list in PlayerPrefs. Each list is
 * stored as a string of '|'-terminated resource paths, with three slots per list.
 */
using UnityEngine;

public class DropToInventory : MonoBehaviour, IDropZone {
	
	private string[] inventorySections;
	private string[] sectionPaths;
	private int[] sectionLimits;
	private int sectionIndex;
	
	public void Start () {
		inventorySections = new string[]{"EquippedWeapon", "EquippedCharges"};
		sectionPaths = new string[]{"Prefabs/Weapons", "Prefabs/Charges"};
		sectionLimits = new int[]{3, 3};
	}
	
	public void OnDrop(Transform obj) {
		Item item = obj.GetComponent<Item>();
		if ( item && obj.name != "Simple bow" ) {
			sectionIndex = -1;
			if ( item is Weapon ) sectionIndex = 0;
			if ( item is Charge ) sectionIndex = 1;
			if ( sectionIndex != -1 ) { // if item correct type
				if ( PlayerPrefs.HasKey(inventorySections[sectionIndex]) ) {
					string itemsStr = PlayerPrefs.GetString(inventorySections[sectionIndex]);
					string[] itemPaths = itemsStr.Split(new char[]{'|'}, System.StringSplitOptions.RemoveEmptyEntries);
					print(sectionIndex);
					// A list that already holds three entries rejects the drop without saving.
					if ( itemPaths.Length == sectionLimits[sectionIndex] ) { //full
						print("full inventory");
						return;
					} else { // add
						// An item is a duplicate only when its whole path is already an entry.
						if ( System.Array.IndexOf(itemPaths, sectionPaths[sectionIndex]+"/"+obj.name) < 0 ) {
							// For example, "Prefabs/Weapons/A|" becomes
							// "Prefabs/Weapons/A|Prefabs/Weapons/B|"; the trailing '|' leaves an
							// empty last piece, which the split drops.
							itemsStr += sectionPaths[sectionIndex]+"/"+obj.name+"|";
							PlayerPrefs.SetString(inventorySections[sectionIndex], itemsStr);
						}
						print(itemsStr);
					}
				} else {
					// With no saved list yet, the first entry starts one.
					string itemsStr = sectionPaths[sectionIndex]+"/"+obj.name+"|";
					PlayerPrefs.SetString(inventorySections[sectionIndex], itemsStr);
					print(itemsStr);
				}
			}
		}
	}
	
	
}
