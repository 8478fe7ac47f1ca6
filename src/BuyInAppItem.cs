using UnityEngine;

/// <summary>
/// Buys itemObj with real money.
/// </summary>
public class BuyInAppItem : Activatable {

	public Transform itemObj;

	public override void Activate () {
	}
}
