using UnityEngine;

/// <summary>
/// Класс, наследуемый всеми предметами в игре.
/// </summary>
public abstract class Item : MonoBehaviour
{
	/// <summary>
	/// Иконка предмета.
	/// </summary>
	public Sprite icon;
	public Sprite image;
	public Sprite image2;
	/// <summary>
	/// Цена предмета в игровой валюте.
	/// </summary>
	public float cost;
	/// <summary>
	/// Эпизод и уровень, с которых предмет становится доступен.
	/// </summary>
	public int unlockEpisode;
	public int unlockLevel;
	/// <summary>
	/// Цена разблокировки предмета.
	/// </summary>
	public float unlockCost;
	/// <summary>
	/// Максимальное количество данного предмета.
	/// </summary>
	public int countLimit;
	/// <summary>
	/// Вероятность выпадения данного предмета в %.
	/// </summary>
	public int dropChance;
	/// <summary>
	/// Название предмета для использования локализации.
	/// </summary>
	public string name;
	public string item_id;
	public int intItemID;
	/// <summary>
	/// Категория предмета в магазине.
	/// </summary>
	public string categoryName;
	public bool locked = true;
	public int packSize = 1;
	/// <summary>
	/// Информация о предмете.
	/// </summary>
	/// <value>The info.</value>
	public string[] info 
	{
		get { return GetInfo(); }
	}

	/// <summary>
	/// Использовать предмет, по умолчанию - no implementation.
	/// </summary>
	/// <param name="location">Location.</param>
	public virtual void Use(Transform location)
	{
	}

	protected virtual void Start()
	{
	}

	/// <summary>
	/// Получить информацию о предмете из локализации.
	/// </summary>
	/// <returns>Информация о предмете.</returns>
	public string[] GetInfo()
	{
		GameObject g = GameObject.Find("Localization");
		if (g)
		{
			LocalizationManager lm = g.GetComponent<LocalizationManager>();
			// Starts localization on demand so info can be read before the manager's own Start.
			if (!lm.isStarted())
			{
				lm.Start();
			}
			string text = lm.Text("ItemInfo", name);
			if (text != null)
			{
				// Localized info holds several entries separated by '|'. Empty pieces are dropped.
				string[] info = text.Split(new char[]{'|'}, System.StringSplitOptions.RemoveEmptyEntries);
				return info;
			}
		}
		
		// Used when there is no localization object or no text for this name.
		return new string[]{"info"};
	}
}
