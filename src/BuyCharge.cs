using UnityEngine;

/// <summary>
/// Shop button that buys one potion or misc item.
/// </summary>
public class BuyCharge : MonoBehaviour {

	public Item item;
}
