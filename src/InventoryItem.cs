using UnityEngine;
using System.Xml.Schema;
using System.Xml.Serialization;

/// <summary>
/// Класс предмета инвентаря. Обычно используется для покупки в магазине.
/// </summary>
public class InventoryItem : Item
{
	/// <summary>
	/// Объект предмета, по имени которого хранится количество.
	/// </summary>
	public Transform obj;
	/// <summary>
	/// Уровни предмета.
	/// </summary>
	public Level[] levels;
	/// <summary>
	/// Сколько данных предметов есть в инвентаре.
	/// </summary>
	public int count;

	public void Start()
	{
		// A saved count wins over the inspector value. The first run writes the inspector value so
		// later loads find it.
		if (obj)
		{
			if (PlayerPrefs.HasKey(obj.name + ".count"))
			{
				count = PlayerPrefs.GetInt(obj.name + ".count");
			}
			else
			{
				PlayerPrefs.SetInt(obj.name + ".count", count);
			}
		}
	}

	/// <summary>
	/// Уменьшить свое количество на 1.
	/// </summary>
	public void ReduceCount()
	{
		// No lower bound, so the count can go negative.
		count--;
		PlayerPrefs.SetInt(obj.name + ".count", count);
	}

	/// <summary>
	/// Увеличить свое количество на 1.
	/// </summary>
	public void IncreaseCount(int value)
	{
		count++;
		if (count > obj.GetComponent<Item>().countLimit)
		{
			count = obj.GetComponent<Item>().countLimit;
		}
		PlayerPrefs.SetInt(obj.name + ".count", count);
	}
}
