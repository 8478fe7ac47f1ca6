using UnityEngine;

public static class CheckEquipped {

	/// <summary>
	/// True when prefabPath is one of the "|"-separated entries stored under inventoryKey.
	/// </summary>
	public static bool IsEquipped (string prefabPath, string inventoryKey) {
		if (!PlayerPrefs.HasKey(inventoryKey)) {
			return false;
		}
		return System.Array.IndexOf(PlayerPrefs.GetString(inventoryKey).Split('|'), prefabPath) >= 0;
	}
}
