/*
 * Fills a list row with an enemy's name and its death count from the PlayerPrefs key
 * "<name>.killed". The row shows 0 when the key is absent or the row lacks a Name label.
 */
using UnityEngine;

public class EnemyListItem : ListItem {

	public override void LoadItem(Transform item) {
		if ( item ) {
			int killed = 0;
			Transform nameLabel = transform.FindChild("Name");
			if ( nameLabel ) {
				nameLabel.GetComponent<TextMesh>().text = item.GetComponent<Enemy>().name;
				if ( PlayerPrefs.HasKey(item.name+".killed") ) {
					killed = PlayerPrefs.GetInt(item.name+".killed");
				}
			}
			
			Transform label = transform.FindChild("Label");
			if ( label ) {
				label.GetComponent<TextMesh>().text = "смертей: "+killed;
			}
		}
	}
	
}
