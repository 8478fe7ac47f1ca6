using UnityEngine;

/// <summary>
/// Уровень предмета инвентаря.
/// </summary>
[System.Serializable]
public class Level
{
	/// <summary>
	/// Цена в игровой валюте.
	/// </summary>
	public float cost;
	
	/// <summary>
	/// Получить сохранённый уровень предмета.
	/// </summary>
	/// <returns>The current level.</returns>
	/// <param name="itemName">Item name.</param>
	public static int GetCurrentLevel(string itemName)
	{
		int lvl = 0;
		if (PlayerPrefs.HasKey(itemName + ".level"))
		{
			int value = PlayerPrefs.GetInt(itemName + ".level");
			// A negative saved level is read as 0. A missing key also gives 0.
			if (value >= 0)
			{
				lvl = PlayerPrefs.GetInt(itemName + ".level");
			}
			else
			{
				lvl = 0;
			}
		}
		
		return lvl;
	}
}
