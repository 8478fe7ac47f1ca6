/*
 * Equips and unequips an item in a slot list kept in PlayerPrefs as one string of prefab paths
 * joined by '|'. In that list "empty" marks a free slot, and three free slots are assumed when the
 * key is missing. OnSetItem chooses the list key and prefab folder from the item's type and
 * category, builds the item's path and refreshes the equip/unequip label. Activate then reads the
 * list, removes the path if present or writes it into the first free slot, saves and relabels.
 * Update rechecks the list every 0.3 s so the label follows changes made elsewhere, and the static
 * Equip, Unequip and IsEquipped do the same lookups from a Transform.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipItem : Activatable
{
    /// <summary>
    /// When set, a button whose item maps to the "Unused" key hides itself in OnSetItem.
    /// </summary>
    public bool disabledWhenUnused;

    /// <summary>
    /// This slot count is used only when the list key does not exist yet; a stored list keeps
    /// whatever length it was saved with.
    /// </summary>
    private int inventorySize = 3;
    private float updateInterval = 0.3f;

    private Item item;
    private string inventoryKey;
    private string folderPath;
    private string itemPath;
    private float updateTimer;

    /// <summary>
    /// Holds the last state Update saw, so the label is rebuilt only when the state flips.
    /// </summary>
    bool equipped;

    void OnSetItem(Item item)
    {
        this.item = item;

        GetInventoryPath();
        itemPath = folderPath + item.transform.name;

        UpdateLabel();
        updateTimer = updateInterval;

        // "Unused" means GetInventoryPath found no list for this item's type and category.
        if (inventoryKey == "Unused" && disabledWhenUnused)
        {
            gameObject.SetActive(false);
        }
    }

    void OnUnsetItem()
    {
        item = null;
        inventoryKey = string.Empty;
        folderPath = string.Empty;
        itemPath = string.Empty;
    }

    /// <summary>
    /// Проверяет, есть ли место в инвентаре, и если есть - надевает.
    /// </summary>
    public override void Activate()
    {
        if (item != null)
        {
            List<string> content = GetInventoryItems(inventoryKey, inventorySize);

            if (content.Contains(itemPath))
            {
                Unequip(content, itemPath);
            }
            else
            {
                Equip(content, itemPath);
            }

            UpdateLabel();
        }
    }

    void Equip(List<string> content, string itemPath, bool showSignal)
    {
        if (content.Contains(itemPath))
            return;

        // The item is written only if a free slot exists and its stored count is nonzero; with
        // count 0 the list is left unchanged, and when showSignal is set the button blinks
        // instead.
        if (content.Contains("empty"))
        {
            int count = 0;
            // Weapon-category items track charges and every other item tracks a count; a missing
            // key is read as 0.
            string playerPrefsKey = item.transform.name + ".count";
            if (item.categoryName == "Weapon")
                playerPrefsKey = item.transform.name + ".charges";

            if (PlayerPrefs.HasKey(playerPrefsKey))
                count = PlayerPrefs.GetInt(playerPrefsKey);

            if (count != 0)
            {
                for (int i = 0; i < content.Count; i++)
                {
                    // Only the first "empty" entry is filled, so entry order decides which slot
                    // the item lands in.
                    if (content[i] == "empty")
                    {
                        content[i] = itemPath;
                        break;
                    }
                }
                SaveChanges(content, inventoryKey);
            }
            else if (showSignal)
            {
                BlinkImagesAnimation blink = GetComponent<BlinkImagesAnimation>();
                if (blink)
                {
                    blink.Activate();
                }
            }

        }
        else
        {
            // With no free slot, a flag is left in PlayerPrefs for EquippedItemsLoader.HandleMsg,
            // which blinks its slots and deletes the flag.
            if (showSignal)
                PlayerPrefs.SetInt(inventoryKey + ".NoFreeSpaceMsg", 1);
        }
    }

    /// <summary>
    /// This is the player-triggered equip, with the blink and no-free-space signals enabled.
    /// </summary>
    void Equip(List<string> content, string itemPath)
    {
        Equip(content, itemPath, true);
    }

    void Unequip(List<string> content, string itemPath)
    {
        // Only the first matching entry is cleared, and the list length stays the same.
        for (int i = 0; i < content.Count; i++)
        {
            if (content[i] == itemPath)
            {
                content[i] = "empty";
                break;
            }
        }
        SaveChanges(content, inventoryKey);
    }

    /// <summary>
    /// Entries are joined with a trailing separator, so ["A","empty","empty"] becomes
    /// "A|empty|empty|"; GetInventoryItems drops the trailing empty piece when splitting.
    /// </summary>
    static void SaveChanges(List<string> content, string inventoryKey)
    {
        string value = string.Empty;

        foreach (string item in content)
            value += item + "|";

        PlayerPrefs.SetString(inventoryKey, value);
    }

    /// <summary>
    /// A Weapon of any category but "DefaultWeapon" goes to EquippedWeapon with the weapons folder.
    /// A Projectile goes to EquippedCharges for "ActiveItems", or to EquippedWeapon with the
    /// charges folder for "Weapon". A non-Projectile goes to EquippedDefense for "Defense", and
    /// every other case gets "Unused" with an empty folder.
    /// </summary>
    void GetInventoryPath()
    {
        if (item is Weapon && item.categoryName != "DefaultWeapon")
        {
            inventoryKey = "EquippedWeapon";
            folderPath = "Prefabs/Weapons/";
            return;
        }

        if (item is Projectile)
        {
            switch (item.categoryName)
            {
                case "ActiveItems":
                    inventoryKey = "EquippedCharges";
                    folderPath = "Prefabs/Charges/";
                    break;
                case "Weapon":
                    inventoryKey = "EquippedWeapon";
                    folderPath = "Prefabs/Charges/";
                    break;
                default:
                    inventoryKey = "Unused";
                    folderPath = string.Empty;
                    return;
            }
        }
        else
        {
            switch (item.categoryName)
            {
                case "Defense":
                    inventoryKey = "EquippedDefense";
                    folderPath = "Prefabs/Defense/Shop/";
                    break;
                default:
                    inventoryKey = "Unused";
                    folderPath = string.Empty;
                    return;
            }
        }
    }

    /// <summary>
    /// This is the same mapping as the instance method, returned through out parameters for the
    /// static helpers; the two must stay identical or the static and instance paths will disagree.
    /// </summary>
    static void GetInventoryPath(Item item, out string inventoryKey, out string folderPath)
    {
        if (item is Weapon && item.categoryName != "DefaultWeapon")
        {
            inventoryKey = "EquippedWeapon";
            folderPath = "Prefabs/Weapons/";
            return;
        }

        if (item is Projectile)
        {
            switch (item.categoryName)
            {
                case "ActiveItems":
                    inventoryKey = "EquippedCharges";
                    folderPath = "Prefabs/Charges/";
                    break;
                case "Weapon":
                    inventoryKey = "EquippedWeapon";
                    folderPath = "Prefabs/Charges/";
                    break;
                default:
                    inventoryKey = "Unused";
                    folderPath = string.Empty;
                    return;
            }
        }
        else
        {
            switch (item.categoryName)
            {
                case "Defense":
                    inventoryKey = "EquippedDefense";
                    folderPath = "Prefabs/Defense/Shop/";
                    break;
                default:
                    inventoryKey = "Unused";
                    folderPath = string.Empty;
                    return;
            }
        }
    }

    static List<string> GetInventoryItems(string inventoryKey, int inventorySize)
    {
        List<string> result = new List<string>();

        // A stored list is returned as saved, with empty pieces removed; otherwise the result is a
        // fresh list of inventorySize "empty" entries that is not written to PlayerPrefs.
        if (PlayerPrefs.HasKey(inventoryKey))
        {
            result.Clear();
            result.AddRange(PlayerPrefs.GetString(inventoryKey).Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries));
        }
        else
        {
            for (int i = 0; i < inventorySize; i++)
                result.Add("empty");
        }

        return result;
    }

    void UpdateLabel()
    {
        TextMesh label = GetComponentInChildren<TextMesh>();
		LocalizationManager loc = null;
		
		// The label is left unchanged when there is no TextMesh child or no LocalizationManager on
		// the "Localization" object.
		if (GameObject.Find("Localization"))
		{
			loc = GameObject.Find("Localization").GetComponent<LocalizationManager>();
		}

        if (label == null)
            return;
		if (loc == null)
			return;

        if (isEquipped(itemPath))
            label.text = loc.Text("GameMenu", "unequip");
        else
            label.text = loc.Text("GameMenu", "equip");

        if (label.GetComponent<Localization>())
            Destroy(label.GetComponent<Localization>());
    }

    void Update()
    {
        // The list is re-read at most once per updateInterval; with 0.3 s at 60 frames per second,
        // that is about every 18 frames.
        if (updateTimer > 0)
        {
            updateTimer -= Time.deltaTime;
        }
        else
        {
            updateTimer = updateInterval;
            var nowEquipped = isEquipped(itemPath);
            if (equipped != nowEquipped)
            {
                equipped = nowEquipped;
                UpdateLabel();
            }
        }
    }

    bool isEquipped(string itemPath)
    {
        // PlayerPrefs is re-read on every call, so the result reflects edits made by other
        // components such as the slot buttons.
        List<string> content = GetInventoryItems(inventoryKey, inventorySize);
        if (content.Contains(itemPath))
            return true;

        return false;
    }

    /// <summary>
    /// Equips silently: a zero count or a full list produces no blink and no message.
    /// </summary>
    void OnAutoEquip()
    {
        List<string> content = GetInventoryItems(inventoryKey, inventorySize);
        Equip(content, itemPath, false);
    }

    /// <summary>
    /// Static counterpart of Activate's equip branch for a given item object; it assumes three
    /// slots for a missing list and gives no signal when it cannot equip.
    /// </summary>
    public static void Equip(Transform itemObj)
    {
        Item item = itemObj.GetComponent<Item>();

        string inventoryKey, folderPath;

        GetInventoryPath(item, out inventoryKey, out folderPath);

        List<string> content = GetInventoryItems(inventoryKey, 3);

        string itemPath = folderPath + item.transform.name;

        if (content.Contains(itemPath))
            return;

        if (content.Contains("empty"))
        {
            int count = 0;
            string playerPrefsKey = item.transform.name + ".count";
            if (item.categoryName == "Weapon")
                playerPrefsKey = item.transform.name + ".charges";

            if (PlayerPrefs.HasKey(playerPrefsKey))
                count = PlayerPrefs.GetInt(playerPrefsKey);

            if (count != 0)
            {
                for (int i = 0; i < content.Count; i++)
                {
                    if (content[i] == "empty")
                    {
                        content[i] = itemPath;
                        break;
                    }
                }
                SaveChanges(content, inventoryKey);
            }
        }
    }

    public static void Unequip(Transform itemObj)
    {
        Item item = itemObj.GetComponent<Item>();

        string inventoryKey, folderPath;

        GetInventoryPath(item, out inventoryKey, out folderPath);

        List<string> content = GetInventoryItems(inventoryKey, 3);

        // itemObj.name equals item.transform.name here because item is a component of itemObj, so
        // the path matches the one the static Equip builds.
        string itemPath = folderPath + itemObj.name;

        if (!content.Contains(itemPath))
            return;

        for (int i = 0; i < content.Count; i++)
        {
            if (content[i] == itemPath)
            {
                content[i] = "empty";
                break;
            }
        }
        SaveChanges(content, inventoryKey);
    }

    public static bool IsEquipped(Transform itemObj)
    {
        Item item = itemObj.GetComponent<Item>();

        string inventoryKey, folderPath;

        GetInventoryPath(item, out inventoryKey, out folderPath);

        List<string> content = GetInventoryItems(inventoryKey, 3);

        string itemPath = folderPath + itemObj.name;

        if (content.Contains(itemPath))
            return true;

        return false;
    }
}
