/*
 * Shows one shop item on a card. OnLoad, which usually arrives by message, first resets the card
 * with Clear. It then fills the name, info text, image and either the locked or the unlocked
 * controls from the Item component. Lock state, count, charges and upgrade level come from
 * PlayerPrefs keys made of the item object's name plus a suffix such as ".locked" or ".count".
 * Buttons and the image learn of the new item through OnSetItem messages. Their purchase scripts
 * are swapped between gold and in-app buying by category and unlock episode, and OnCountUpdate,
 * OnLevelUpdate, OnUnlock and OnSwitchMode refresh parts of a loaded card.
 */
using UnityEngine;

public class ItemDisplay : MonoBehaviour
{
    private TextMesh nameLabel;
	private TextMesh nameBonus;
    private TextMesh countLabel;
	private TextMesh otherItemInfo;
	private TextMesh unlockInfoText;
    private SpriteRenderer image;
	private Transform buyButton, upgradeButton, unlockButton;
	private Transform upgradeProgress, info, unlockInfo;
	private Transform lockedObj, unlockedObj;
	private Transform equipButton;
	private Transform itemPackList;
	private LocalizationManager localManager;
	
	/// <summary>
	/// Set at the end of Start. OnLoad checks it because the load message can arrive before Unity
	/// has run Start, while every cached reference is still null.
	/// </summary>
	private bool started = false;
	
	/// <summary>
	/// Starts true, so the first OnSwitchMode call opens the scroll.
	/// </summary>
	private bool scrollClosed = true;

	/// <summary>
	/// The item from the last OnLoad. The count and level handlers return early while it is null.
	/// </summary>
	private Item item;
	
	/// <summary>
	/// Wrap width for the name label. Start replaces it with the label's WordWrapper width when one
	/// is attached.
	/// </summary>
	private float lineWidth = 10;
	
	private float itemInfoLineWidth;

	/// <summary>
	/// Found by name anywhere in the scene, not under this card. SetInfo hides it only for Other
	/// items that have no second info text and no pack.
	/// </summary>
	private GameObject infoButton;

	
	
	// Use this for initialization
	void Start()
	{
		
		if (GameObject.Find("Localization"))
		{
			localManager = GameObject.Find("Localization").GetComponent<LocalizationManager>();
		}
		
        // These child names are fixed: FindChild returns null for a missing child, and the chained
        // GetComponent then throws.
        nameLabel = transform.FindChild("Name").GetComponent<TextMesh>();
		nameBonus = transform.FindChild("NameBonus").GetComponent<TextMesh>();
        image = transform.FindChild("Image").GetComponent<SpriteRenderer>();
		info = transform.FindChild("Info");
		countLabel = transform.FindChild("CountLabel").GetComponent<TextMesh>();
		equipButton = transform.FindChild("EquipButton");
		unlockedObj = transform.FindChild("Unlocked");
		lockedObj = transform.FindChild("Locked");
		buyButton = unlockedObj.FindChild("BuyButton");
		upgradeButton = unlockedObj.FindChild("UpgradeButton");
		upgradeProgress = unlockedObj.FindChild("UpgradeProgress");
		unlockInfo = lockedObj.FindChild("UnlockInfo");
		unlockButton = lockedObj.FindChild("UnlockButton");
		unlockInfoText = unlockInfo.FindChild("UnlocksAt").GetComponent<TextMesh>();
		otherItemInfo = transform.FindChild("OtherItemInfo").GetComponent<TextMesh>();
		if (nameLabel.GetComponent<WordWrapper>())
		{
			lineWidth = nameLabel.GetComponent<WordWrapper>().lineWidth;
		}
		itemPackList = transform.FindChild("ItemPackList");
		// The pack list stays hidden until OnSwitchMode opens the scroll.
		itemPackList.gameObject.SetActive(false);
		itemInfoLineWidth = transform.FindChild("Info").FindChild("0").GetComponent<WordWrapper>().lineWidth;
		
		infoButton = GameObject.Find("InfoButton");
		
		started = true;
	}

    // Update is called once per frame
    void Update()
    {
       
    }
	
	/// <summary>
	/// Load the specified item.
	/// Used as an entry point between ItemDisplay and other scripts.
	/// </summary>
	/// <param name='itemObj'>
	/// Item Object
	/// </param>
	void OnLoad(Transform itemObj)
	{
		// This can arrive by message before Unity calls Start, so Start is run here to fill the
		// cached references.
		if (!started)
			Start();
		
		// With a null itemObj the card is only cleared and item keeps its previous value. An
		// object without an Item sets item to null and stops here.
		Clear();
		
		if (itemObj)
        {
            item = itemObj.GetComponent<Item>();
            if (item)
            {
				SetName(item);
				SetInfo(item);
				
				if (image.GetComponent<SpriteSizing>()) image.transform.localScale = new Vector2(0, 0);
				image.sprite = item.image2;
				
				// The lock state decides whether SetContent shows the Locked group or the Unlocked
				// group.
				SetContent(item, ItemIsLocked(item));
            }
            
            
        }
	}
	
	/// <summary>
	/// Clear fields.
	/// </summary>
	void Clear()
	{
        foreach (TextMesh obj in info.GetComponentsInChildren<TextMesh>())
        {
            obj.text = string.Empty;
        }
		
		buyButton.gameObject.SetActive(true);
		upgradeButton.gameObject.SetActive(true);
		unlockButton.gameObject.SetActive(true);
		// Re-enables every upgrade circle and turns its "on" marker off. OnLevelUpdate later hides
		// the surplus circles and lights the earned ones.
		foreach (Transform obj in upgradeProgress)
		{
			if (!obj.gameObject.activeInHierarchy) obj.gameObject.SetActive(true);
			Transform child = obj.FindChild("on");
			if (child) child.gameObject.SetActive(false);
		}
		
		image.SendMessage("OnUnsetItem", SendMessageOptions.DontRequireReceiver);
		
		if (equipButton)
			equipButton.SendMessage("OnUnsetItem", SendMessageOptions.DontRequireReceiver);
		
		if (buyButton)
		{
			// Both buttons go back to their gold-purchase scripts. The in-app script is removed
			// with DestroyImmediate rather than Destroy, so it is already gone when SetContent
			// looks for it in the same frame.
			BuyInAppItem iapScript = buyButton.GetComponent<BuyInAppItem>();
			if (iapScript)
			{
				DestroyImmediate(iapScript);
			}
			if (buyButton.GetComponent<BuyBasicCharges>() == null)
				buyButton.gameObject.AddComponent<BuyBasicCharges>();
			buyButton.FindChild("Cost").gameObject.SetActive(true);
			buyButton.FindChild("GoldIcon").gameObject.SetActive(true);
		}
		if (unlockButton)
		{
			BuyInAppItem iapScript = unlockButton.GetComponent<BuyInAppItem>();
			if (iapScript)
			{
				DestroyImmediate(iapScript);
			}
			if (unlockButton.GetComponent<Unlock>() == null)
				unlockButton.gameObject.AddComponent<Unlock>();
			
			unlockButton.FindChild("Cost").gameObject.SetActive(true);
			unlockButton.FindChild("GoldIcon").gameObject.SetActive(true);
			
			// The label sits at 0.2 to leave room for the cost line. SetContent moves it to 0 when
			// the cost and gold icon are hidden.
			unlockButton.FindChild("Label").localPosition = new Vector2(0, 0.2f);
		}
	}
	
	/// <summary>
	/// Sets the name.
	/// </summary>
	/// <param name='item'>
	/// Item.
	/// </param>
	void SetName(Item item)
	{
		if (localManager)
		{
			// The name is localized from the Items table and wrapped to lineWidth. Without a
			// LocalizationManager the raw name is shown and nameBonus is left as it was.
			nameLabel.text = WordWrapper.FormatText(localManager.Text("Items", item.name), lineWidth);
			
			if (item.categoryName == "Other")
			{
				// Only Other items look up a bonus line, keyed by the name plus "Bonus". A null
				// result hides the line.
				string bonus = localManager.Text("Items", item.name + "Bonus");
				if (bonus != null)
				{
					nameBonus.gameObject.SetActive(true);
					nameBonus.text = bonus;
				}
				else
					nameBonus.gameObject.SetActive(false);
			}
			else
				nameBonus.gameObject.SetActive(false);
			
		}
		else
			nameLabel.text = item.name;
	}
	
	/// <summary>
	/// Checks whether the item is locked.
	/// </summary>
	/// <returns>
	/// true if locked.
	/// </returns>
	/// <param name='item'>
	/// Item.
	/// </param>
	bool ItemIsLocked(Item item)
	{
		// An item with no saved key counts as locked. An unlockCost of -1 or below writes 0 first,
		// so the read below always gives unlocked. For example, unlockCost 50 with no key returns
		// true, and returns false once 0 is stored under "<name>.locked".
		int locked = 1;
		if (item.unlockCost <= -1)
		{
			locked = 0;
			PlayerPrefs.SetInt(item.transform.name + ".locked", 0);
		}
		
		if (PlayerPrefs.HasKey(item.transform.name + ".locked"))
			locked = PlayerPrefs.GetInt(item.transform.name + ".locked");
		
		if (locked == 1)
			return true;
		return false;
	}
	
	/// <summary>
	/// Sets the info.
	/// </summary>
	/// <param name='item'>
	/// Item.
	/// </param>
	void SetInfo(Item item)
	{
		infoButton.SetActive(true);
		
		// GetInfo lines fill Info's children by index, and anything past the shorter side is
		// skipped. For example, 5 strings and 3 children fill only the first 3 lines.
		string[] infoStrings = item.GetInfo();
		if (item.categoryName != "Other")
		{
			otherItemInfo.gameObject.SetActive(false);
			for (int i = 0; i < infoStrings.Length && i < info.childCount; i++)
			{
				Transform obj = info.GetChild(i);
				
				TextMesh label = obj.GetComponent<TextMesh>();
				
				if (label)
				{
					
						label.text = infoStrings[i];
		
				}
			}
		}
		else
		{
			// Other items use localized text instead: their ItemInfo entry, wrapped to this
			// label's width, plus an ItemInfo2 entry in Info's first line when present.
			// localManager is dereferenced here without a check.
			otherItemInfo.gameObject.SetActive(true);
			
			otherItemInfo.text = WordWrapper.FormatText(localManager.Text("ItemInfo", item.name), otherItemInfo.GetComponent<WordWrapper>().lineWidth);
			
			string info2Text = localManager.Text("ItemInfo2", item.name);
			if (info2Text != null && info2Text != string.Empty)
				info.FindChild("0").GetComponent<TextMesh>().text = info2Text;
			else
			{
				foreach(Transform obj in info)
				{
					TextMesh label = obj.GetComponent<TextMesh>();
					if (label)
						label.text = string.Empty;
				}
				
				infoButton.SetActive(false);
			}
		}
		
		// Pack slots are hidden on every load and refilled only when the item has an ItemPack,
		// which also turns the info button back on.
		ClearItemPackInfo();
		ItemPack itemPack = item.GetComponent<ItemPack>();
		if (itemPack)
		{
			infoButton.SetActive(true);
			
			LoadItemPackInfo(itemPack);
		}
	}
	
	/// <summary>
	/// Sets the content.
	/// </summary>
	/// <param name='item'>
	/// Item.
	/// </param>
	void SetContent(Item item, bool locked)
	{
		if (locked)
		{
			if (unlockedObj.gameObject.activeInHierarchy) unlockedObj.gameObject.SetActive(false);
			lockedObj.gameObject.SetActive(true);
			
			// unlockEpisode picks the locked message. A value of -2 means an in-app unlock only,
			// and any other value at or below -1 shows a buy-only text. Otherwise the text names
			// the episode, and also the level when unlockLevel is above 0.
			if (item.unlockEpisode <= -1)
			{
				if (item.unlockEpisode == -2)
				{
					unlockInfoText.text = WordWrapper.FormatText(localManager.Text("GameMenu", "onlyrealbuy"), 18, 2);
					unlockButton.FindChild("Label").localPosition = new Vector2(0, 0);
					
					// The gold Unlock script is swapped for a BuyInAppItem that points at this
					// item, and the cost display is hidden.
					Unlock unlockScript = unlockButton.GetComponent<Unlock>();
					if (unlockScript) Destroy(unlockScript);
					
					BuyInAppItem iapScript = unlockButton.GetComponent<BuyInAppItem>();
					if (!iapScript)
						iapScript = unlockButton.gameObject.AddComponent<BuyInAppItem>();
					
					iapScript.itemObj = item.transform;
					
					unlockButton.FindChild("Cost").gameObject.SetActive(false);
					unlockButton.FindChild("GoldIcon").gameObject.SetActive(false);
				}
				else
				{
					unlockInfoText.text = WordWrapper.FormatText(localManager.Text("GameMenu", "onlybuy"), 18, 2);
				}
			}
			else if (item.unlockLevel <= 0)
			{
				// For example, unlockEpisode 3 with unlockLevel 0 gives the unlocks and after-pass
				// texts, then "3" and the episode2 text. With unlockLevel 5 the next branch gives
				// the episode and level texts with "3, " and "5".
				unlockInfoText.text = "\n\n" + localManager.Text("GameMenu", "unlocks") + "\n\n" + 
					localManager.Text("GameMenu", "afterpass") + "\n\n" + item.unlockEpisode + " " +
						localManager.Text("GameMenu", "episode2");
			}
			else
				unlockInfoText.text = "\n\n" + localManager.Text("GameMenu", "unlocksat") + "\n\n" + 
					localManager.Text("GameMenu", "episode") + " " + item.unlockEpisode + ", " + 
						localManager.Text("GameMenu", "levelLowerCase") + " " + item.unlockLevel;
			// The unlock button gets the item in every locked case, including after its script
			// swap.
			unlockButton.SendMessage("OnSetItem", item, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			if (lockedObj.gameObject.activeInHierarchy) lockedObj.gameObject.SetActive(false);
			unlockedObj.gameObject.SetActive(true);
			
			// The equip button shows only for unlocked items outside the DefaultWeapon and Other
			// categories. The locked case hides it after this branch.
			if (item.categoryName != "DefaultWeapon" && item.categoryName != "Other")
			{
				equipButton.gameObject.SetActive(true);
			}
			else
			{
				equipButton.gameObject.SetActive(false);
			}
			
			if (item.categoryName != "Other")
			{
				buyButton.SendMessage("OnSetItem", item, SendMessageOptions.DontRequireReceiver);
				
				buyButton.FindChild("Label").localPosition = new Vector2(0, 0.2f);
			}
			else
			{
				// Other items are bought in-app. ActivateButton is called before the gold script
				// is removed with Destroy, which takes effect at the end of the frame. A
				// BuyInAppItem is then attached and pointed at this item.
				BuyBasicCharges buyCharges = buyButton.GetComponent<BuyBasicCharges>();
				if (buyCharges)
				{
					buyCharges.ActivateButton();
					Destroy(buyCharges);
				}
				
				BuyInAppItem iapScript = buyButton.GetComponent<BuyInAppItem>();
				if (!iapScript)
					iapScript = buyButton.gameObject.AddComponent<BuyInAppItem>();
				
				buyButton.FindChild("Cost").gameObject.SetActive(false);
				buyButton.FindChild("GoldIcon").gameObject.SetActive(false);
				
				buyButton.FindChild("Label").localPosition = new Vector2(0, 0f);
				
				iapScript.itemObj = item.transform;
			}
			
			
			upgradeButton.SendMessage("OnSetItem", item, SendMessageOptions.DontRequireReceiver);
			
			// Upgrade circles are refreshed only for unlocked items. A locked card keeps Clear's
			// state, with all circles shown and unlit.
			OnLevelUpdate();
		}
		// Runs after both branches, so a locked item never shows the equip button even though the
		// button still receives OnSetItem.
		if (locked) equipButton.gameObject.SetActive(false);
		equipButton.SendMessage("OnSetItem", item, SendMessageOptions.DontRequireReceiver);
		image.SendMessage("OnSetItem", item, SendMessageOptions.DontRequireReceiver);

		OnCountUpdate();
	}
	
	/// <summary>
	/// Raises the count update event.
	/// Will update count by modifiying text field.
	/// </summary>
	void OnCountUpdate()
	{
		if (item == null) return;
		
		// Weapons count charges, priced by their charge prototype's cost; other items count copies
		// and use their own cost. A price of zero or less shows ∞, so a Weapon that is not a
		// SocketWeapon with a charge prototype always shows ∞. For example, 4 saved charges with a
		// charge cost of 10 shows "4".
		int count = 0;
		float gold = 0;
		if (item is Weapon)
		{
			if (PlayerPrefs.HasKey(item.transform.name + ".charges"))
				count = PlayerPrefs.GetInt(item.transform.name + ".charges");
			if (item is SocketWeapon && (item as SocketWeapon).chargePrototype)
				gold = (item as SocketWeapon).chargePrototype.GetComponent<Item>().cost;
		}
		else
		{
			if (PlayerPrefs.HasKey(item.transform.name + ".count"))
				count = PlayerPrefs.GetInt(item.transform.name + ".count");
			
			gold = item.cost;
		}
		
		if (gold > 0)
		{
			countLabel.text = "" + count;
		}
		else
			countLabel.text = "∞";
	}
	
	void OnLevelUpdate()
	{
		if (item == null) return;
		
		// A missing level key counts as level 0.
		int level = 0;
		if (PlayerPrefs.HasKey(item.transform.name + ".level"))
			level = PlayerPrefs.GetInt(item.transform.name + ".level");
		
		Level[] itemLevels = null;
		
		
		// Each check overwrites itemLevels, so if the item matches several of these types, the
		// last match wins.
		if (item is Bow)
			itemLevels = (item as Bow).levels;
		if (item is ThrowingObjs)
			itemLevels = (item as ThrowingObjs).levels;
		if (item is CrossBow)
			itemLevels = (item as CrossBow).levels;
		if (item is Projectile)
			itemLevels = (item as Projectile).levels;
		if (item is Sling)
			itemLevels = (item as Sling).levels;
		if (item is InventoryItem)
			itemLevels = (item as InventoryItem).levels;
		
		if (itemLevels != null && itemLevels.Length > 0)
		{
			// Hides circles from index Length - 1 onward. For example, 4 levels and 6 circles hide
			// indices 3 to 5, leaving 3 circles. Items with no levels hide every circle.
			for (int i = itemLevels.Length - 1; i < upgradeProgress.childCount; i++)
			{
				Transform obj = upgradeProgress.GetChild(i);
				if (obj)
				{
					obj.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			
			foreach (Transform obj in upgradeProgress)
			{
				obj.gameObject.SetActive(false);
			}
		}
		// Lights the first level circles. level must not exceed upgradeProgress.childCount,
		// because GetChild throws for an index out of range.
		for (int i = 0; i < level; i++)
		{
			Transform circle = upgradeProgress.GetChild(i);
			if (circle)
			{
				circle.FindChild("on").gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Raises the unlock event.
	/// Will modify item content so it fits unlocked content.
	/// </summary>
	void OnUnlock()
	{
		// Reloads the whole card, so ItemIsLocked reads the lock key again and SetContent switches
		// to the unlocked controls.
		OnLoad(item.transform);
	}
	
	
	/// <summary>
	/// Switchs the mode.
	/// </summary>
	void OnSwitchMode()
	{
		// The flag flips even without a ScrollStates child, and in that case nothing else changes.
		scrollClosed = !scrollClosed;
		
		Transform scrollStates = transform.FindChild("ScrollStates");
		if (scrollStates)
		{
			// When closed, the Closed state, navigation and defense panel are shown, Info and the
			// pack list are hidden, and the navigation items are refreshed. Opening does the
			// reverse, without the refresh.
			if (scrollClosed)
			{
				scrollStates.FindChild("Opened").gameObject.SetActive(false);
				scrollStates.FindChild("Closed").gameObject.SetActive(true);
				Transform info = transform.FindChild("Info");
				if (info)
					info.gameObject.SetActive(false);
				
				// Navigation is looked up on the parent, so this card needs a parent.
				Transform navPanel = transform.parent.FindChild("Navigation");
				if (navPanel)
				{
					navPanel.gameObject.SetActive(true);
					ShopItemNavigationPanel panel = navPanel.GetComponentInChildren<ShopItemNavigationPanel>();
					panel.UpdateItems();
				}
				
				GameObject bottomPanel = GameObject.Find("BottomPanel");
				if (bottomPanel)
				{
					Transform defensePanel = bottomPanel.transform.FindChild("DefensePanel");
					if (defensePanel)
						defensePanel.gameObject.SetActive(true);
				}
				
				itemPackList.gameObject.SetActive(false);
			}
			else
			{
				
				scrollStates.FindChild("Opened").gameObject.SetActive(true);
				scrollStates.FindChild("Closed").gameObject.SetActive(false);
				Transform info = transform.FindChild("Info");
				if (info)
					info.gameObject.SetActive(true);
				Transform navPanel = transform.parent.FindChild("Navigation");
				if (navPanel)
					navPanel.gameObject.SetActive(false);
				
				GameObject bottomPanel = GameObject.Find("BottomPanel");
				if (bottomPanel)
				{
					Transform defensePanel = bottomPanel.transform.FindChild("DefensePanel");
					if (defensePanel)
						defensePanel.gameObject.SetActive(false);
				}
				
				itemPackList.gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Loads the item pack info.
	/// </summary>
	/// <param name='itemPack'>
	/// Item pack.
	/// </param>
	void LoadItemPackInfo(ItemPack itemPack)
	{
		// Fills slots six per row. After every sixth item the row advances and j is set to -1, so
		// the increment below brings it back to 0. For example, 8 items fill row 0 slots 0 to 5
		// and row 1 slots 0 to 1. Each row needs six slot children, and items past the last row
		// are not shown.
		int row = 0;
		Transform rowObj = itemPackList.GetChild(row);
		
		int i = 0;
		int j = 0;
		while (i < itemPack.pack.Length)
		{
			Transform packItem = rowObj.GetChild(j);
			
			packItem.gameObject.SetActive(true);
			
			packItem.FindChild("ImageButton").GetComponent<SpriteRenderer>().sprite = itemPack.pack[i].obj.GetComponent<Item>().image;
			packItem.FindChild("CountLabel").GetComponent<TextMesh>().text = itemPack.pack[i].count.ToString();
			
			if ((i + 1) % 6 == 0)
			{
				j = -1;
				row ++;
				
				if (itemPackList.childCount > row)
				{
					rowObj = itemPackList.GetChild(row);
				}
				else
				{
					rowObj = null;
					break;
				}
			}
			
			i ++;
			j ++;
		}
	}
	
	/// <summary>
	/// Clears the item pack info.
	/// </summary>
	void ClearItemPackInfo()
	{
		// Hides every slot in every row, so a smaller pack leaves none of the earlier items
		// showing.
		foreach (Transform row in itemPackList)
		{
			foreach (Transform slot in row)
			{
				slot.gameObject.SetActive(false);
			}
		}
	}

}
