using UnityEngine;

/// <summary>
/// Shop button that buys a pack of charges for a weapon.
/// </summary>
public class BuyBasicCharges : MonoBehaviour {

	public Item item;
	public float chargePackCost;

	public void ActivateButton () {
	}
}
