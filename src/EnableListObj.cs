/*
 * Shows listObj alone by hiding every child of its parent, itself included, then enabling it
 * again.
 */
using UnityEngine;

public class EnableListObj : Activatable {
	
	public GameObject listObj;
	
	public override void Activate() {
		if ( listObj ) {
			foreach ( Transform child in listObj.transform.parent ) {
				child.gameObject.SetActive(false);
			}
			listObj.SetActive(true);
		}
	}
	
}
