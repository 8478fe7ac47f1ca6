/*
 * Holds shop items grouped by category and tracks the selected one, sending it to itemDisplay with
 * OnLoad whenever it changes. Choosing a category resets the selection to the first item and sends
 * the item list to the navigation panel. Relative moves and selection by name reach the panel as a
 * step via OnSetIndex. Absolute indexes coming from the panel are applied here without being
 * echoed back.
 */
using UnityEngine;

[System.Serializable]
public class CategoryItems
{
	public string caregory;
	public Transform[] items;
}

public class ShopItemsController : MonoBehaviour 
{
	public CategoryItems[] categories;
	public Transform itemDisplay;
	public Transform navigationPanel;
	private int itemIndex;
	private int currentCategoryIndex;
	
	void Start () 
	{

	}
	
	void Update () 
	{
	
	}

	/// <summary>
	/// For an unknown category, currentCategoryIndex stays -1; for an empty one, nothing loads. In
	/// both cases itemIndex has already been reset to 0.
	/// </summary>
	void OnSelectCategory(string category)
	{
		itemIndex = 0;
		currentCategoryIndex = -1;
		for(int i = 0; i < categories.Length; i++)
		{
			if (categories[i].caregory == category)
			{
				currentCategoryIndex = i;
				break;
			}
		}
		
		if (currentCategoryIndex != -1)
		{
			if (categories[currentCategoryIndex].items.Length > 0)
			{
				LoadCurrentItem();
				if (navigationPanel)
				{
					navigationPanel.SendMessage("OnItemsLoad", new object[]{categories[currentCategoryIndex].items, currentCategoryIndex} , SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	/// <summary>
	/// Wraps one step past either end; with 4 items, index 3 plus 1 gives 0. The panel receives the
	/// same step. A category must already be selected.
	/// </summary>
	void OnAddIndex(int value)
	{
		itemIndex += value;
		if (itemIndex < 0)
		{
			itemIndex = categories[currentCategoryIndex].items.Length - 1;
		}
		else if (itemIndex >= categories[currentCategoryIndex].items.Length) 
		{
			itemIndex = 0;
		}

		LoadCurrentItem();
		if (navigationPanel)
		{
			navigationPanel.SendMessage("OnSetIndex", value, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void LoadCurrentItem()
	{
		itemDisplay.SendMessage("OnLoad", categories[currentCategoryIndex].items[itemIndex], SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Out-of-range indexes wrap to the other end, so -1 selects the last item.
	/// </summary>
	void OnSetItemIndex(int index)
	{
		itemIndex = index;
		
		if (itemIndex < 0)
		{
			itemIndex = categories[currentCategoryIndex].items.Length - 1;
		}
		else if (itemIndex >= categories[currentCategoryIndex].items.Length) 
		{
			itemIndex = 0;
		}

		LoadCurrentItem();
	}

	/// <summary>
	/// Finds the item by name in the current category and sends the panel the difference from the
	/// previous index; moving from 1 to 4 sends 3.
	/// </summary>
	void OnSelectItem(string itemName)
	{
		if (currentCategoryIndex == -1)
		{
			return;
		}

		if (categories[currentCategoryIndex].items == null)
		{
			return;
		}

		for(int i = 0; i < categories[currentCategoryIndex].items.Length; i++)
		{
			if (categories[currentCategoryIndex].items[i].name == itemName)
			{
				int prevIndex = itemIndex;
				OnSetItemIndex(i);

				if (navigationPanel)
				{
					navigationPanel.SendMessage("OnSetIndex", i - prevIndex, SendMessageOptions.DontRequireReceiver);
				}

				break;
			}
		}
	}

	/// <summary>
	/// Sends the current items again only when the panel shows a different category.
	/// </summary>
	void OnRequestPanelUpdate(int panelCategoryIndex)
	{
		if (navigationPanel)
		{
			if (panelCategoryIndex != currentCategoryIndex)
			{
				navigationPanel.SendMessage("OnItemsLoad", new object[]{categories[currentCategoryIndex].items, currentCategoryIndex} , SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
