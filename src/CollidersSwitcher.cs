/*
 * On activation, enables every collider in the first array and then disables every collider in the
 * second, so a collider listed in both ends up disabled.
 */
using UnityEngine;

public class CollidersSwitcher : Activatable {

	public Collider2D[] collidersToActivate;
	public Collider2D[] collidersToDeactivate;
	// Use this for initialization
	public override void Activate () {
		System.Array.ForEach(collidersToActivate, delegate(Collider2D collider) {
            collider.enabled = true;
		});
		
		System.Array.ForEach(collidersToDeactivate, delegate(Collider2D collider) {
			collider.enabled = false;
		});
	}
}
