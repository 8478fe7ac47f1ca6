/*
 * Unlocks an item once: it clears the saved locked flag, reports the unlock to analytics and adds
 * count to the item's charges or count. It then announces the unlock with a tooltip and notifies
 * the hero. Optionally it equips the item into a three-slot, pipe-separated list saved in
 * PlayerPrefs, then refreshes the matching GUI panel. A saved lock flag of 0 means unlocked, and a
 * missing flag counts as locked.
 */
using UnityEngine;
using Playscape.Analytics;
using System.Collections.Generic;


public class InGameUnlock : Activatable
{
    public Item item;
    public bool autoEquip = false;
    public int count = 0;
    public bool destroyIfUnlocked = false;

    public bool showMsg = true;

    void Start()
    {
        // If the item is already unlocked, this component removes itself at start so it cannot run
        // again.
        if (destroyIfUnlocked)
        {
            int isLocked = 1;
            if (PlayerPrefs.HasKey(item.gameObject.name + ".locked"))
            {
                isLocked = PlayerPrefs.GetInt(item.gameObject.name + ".locked");
            }

            if (isLocked == 0)
            {
                Destroy(this);
            }
        }
    }

    public override void Activate()
    {
        if (item)
        {
            UnlockItem();
        }
    }

    void UnlockItem()
    {
        int itemCount = 0;

        // Already-unlocked items return here, so analytics, counts and equipping happen only on
        // the first unlock.
        if (PlayerPrefs.HasKey(item.transform.name + ".locked"))
        {
            if (PlayerPrefs.GetInt(item.transform.name + ".locked") == 0)
            {
                return;
            }
        }

        Dictionary<string, double> itemParams = new Dictionary<string, double>();
        // The analytics parameters hold just the item name, with a value of 0.
        itemParams.Add(item.name, 0);
        Report.Instance.ReportItemUnlocked(item.intItemID, itemParams);

        // The flag is written before counts are changed, so later calls stop at the check above.
        PlayerPrefs.SetInt(item.transform.name + ".locked", 0);

        // Weapons accumulate into charges and everything else into count; a missing key starts
        // from 0.
        if (item is Weapon)
        {
            if (PlayerPrefs.HasKey(item.transform.name + ".charges"))
            {
                itemCount = PlayerPrefs.GetInt(item.transform.name + ".charges");
            }
            else
            {
                itemCount = 0;
            }

            PlayerPrefs.SetInt(item.transform.name + ".charges", itemCount + count);

        }
        else
        {
            if (PlayerPrefs.HasKey(item.transform.name + ".count"))
            {
                itemCount = PlayerPrefs.GetInt(item.transform.name + ".count");
            }
            else
            {
                itemCount = 0;
            }

            PlayerPrefs.SetInt(item.transform.name + ".count", itemCount + count);
        }

        if (showMsg)
        {
            GameObject toolTipProcessor = GameObject.FindGameObjectWithTag("ToolTipProcessor");
            if (toolTipProcessor)
            {
                GameObject localizationObj = GameObject.Find("Localization");
                if (localizationObj)
                {
                    string itemName = localizationObj.GetComponent<LocalizationManager>().Text("Items", item.name);
                    string unlockMsg = localizationObj.GetComponent<LocalizationManager>().Text("TextLines", "unlocked");
                    toolTipProcessor.GetComponent<TooltipProcessor>().ShowMessage(unlockMsg, itemName, item.image, count);
                }
                else
                {
                    toolTipProcessor.GetComponent<TooltipProcessor>().ShowMessage("открыт предмет");
                }
            }
        }

        // Tells the hero its skills may have changed; no receiver is required.
        if (GameObject.Find("Hero"))
        {
            GameObject.Find("Hero").SendMessage("OnSkillsUpdate", SendMessageOptions.DontRequireReceiver);
        }

        if (autoEquip)
        {
            string key = string.Empty;
            string dir = string.Empty;

            // The slot list key and prefab folder come from the item type; the Defense category
            // overrides both.
            if (item is Weapon) { key = "EquippedWeapon"; dir = "Weapons"; }
            if (item is Charge) {

                // Skill charges are never equipped; only the GUI refresh runs.
                if ((item as Charge).isSkill)
                {
                    RefreshGUI();
                    return;
                }

                key = "EquippedCharges"; dir = "Charges"; 
            }

            if (item.categoryName == "Defense")
            {
                key = "EquippedDefense";
                dir = "Defense/Shop";
            }

            string[] contentArray;

            if (PlayerPrefs.HasKey(key))
            {
                // The saved list is pipe-separated with a trailing pipe, and empty entries are
                // dropped when splitting.
                contentArray = PlayerPrefs.GetString(key).Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
            }
            else
            {
                // With no saved list, the item starts from three empty slots.
                contentArray = new string[] { "empty", "empty", "empty" };
            }

            string prefabName = "Prefabs/" + dir +"/"+ item.transform.name;

            // If the item is already equipped, nothing is written and RefreshGUI is skipped too,
            // because this returns from UnlockItem.
            foreach (string contentItem in contentArray)
            {
                if (contentItem == prefabName)
                {
                    return;
                }
            }

            int emptySlotsCount = 0;

            System.Array.ForEach(contentArray, delegate(string contentItem)
            {
                if (contentItem == "empty")
                {
                    emptySlotsCount++;
                }
            });

            // The first empty slot among the first three takes the item. For example,
            // A|empty|empty| with new prefab P becomes A|P|empty|.
            if (emptySlotsCount > 0)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (contentArray.Length >= i + 1 && contentArray[i] == "empty")
                    {

                        contentArray[i] = prefabName;

                        string equippedList = string.Empty;


                        foreach (string item in contentArray)
                        {
                            equippedList = equippedList + item + "|";
                        }

                        PlayerPrefs.SetString(key, equippedList);

                        break;
                    }
                }
            }
            else
            {

                // With no empty slot, the first slot is replaced.
                contentArray[0] = prefabName;

                string equippedList = string.Empty;

                foreach (string item in contentArray)
                {
                    equippedList = equippedList + item + "|";
                }

                PlayerPrefs.SetString(key, equippedList);
            }

        }

        RefreshGUI();

    }

    /// <summary>
    /// Non-skill charges refresh the Charges panel, skill charges update the hero's weapon, and
    /// weapons refresh the Weapons panel. Exceptions from these lookups, such as a missing GUI
    /// object, are swallowed.
    /// </summary>
    void RefreshGUI()
    {
        if (item is Charge)
        {
            try
            { 
                if (!(item as Charge).isSkill)
                {
                    GameObject.Find("GUI").transform.FindChild("Charges").gameObject.SendMessage("OnRefresh", SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    GameObject.Find("Hero").GetComponent<Hero>().UpdateWeapon();
                }
            }
            catch (System.Exception) { }
        }

        if (item is Weapon)
        {
            try
            {
                GameObject.Find("GUI").transform.FindChild("Weapons").gameObject.SendMessage("OnRefresh", SendMessageOptions.DontRequireReceiver);
            }
            catch (System.Exception) { }
        }
    }
}
