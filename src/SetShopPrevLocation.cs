/*
 * Writes the configured previous location name to the PlayerPrefs key "ShopPrevLocation" on start.
 */
using UnityEngine;

public class SetShopPrevLocation : MonoBehaviour 
{
	public string prevLocationName;

	void Start () 
	{
		PlayerPrefs.SetString("ShopPrevLocation", prevLocationName);
	}
}
