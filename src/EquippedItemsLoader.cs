/*
 * Mirrors a '|'-separated PlayerPrefs list onto the child slots tagged ItemSlot. Update polls
 * every frame, and when the stored string differs from the last loaded one, all slots are
 * deactivated and refilled. Each non-"empty" entry that loads from Resources fills the next slot
 * and receives OnLoad with the prototype and its path. The loader also consumes the no-free-space
 * flag that EquipItem sets, blinking and then deleting it.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquippedItemsLoader : MonoBehaviour
{
    Transform[] slots;

    public string inventoryKey;
    public bool checkLocked;

    string inventoryValue;

    void Start()
    {
        List<Transform> itemSlots = new List<Transform>();
        foreach (Transform tr in transform)
        {
            if (tr.tag == "ItemSlot")
                itemSlots.Add(tr);
        }
        slots = itemSlots.ToArray();
    }

    void Update()
    {
        UpdateInventory();
        HandleMsg();
    }

    void Load()
    {
        inventoryValue = PlayerPrefs.GetString(inventoryKey);
        string[] content = inventoryValue.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
        // i walks the entries and j walks the slots, so skipped entries leave no gaps; entries
        // beyond the last slot are ignored.
        for (int i = 0, j = 0; i < content.Length && j < slots.Length; i++)
        {
            if (content[i] != "empty")
            {
                var itemPrototype = Resources.Load<Transform>(content[i]);
                if (itemPrototype)
                {
                    // A missing lock key counts as locked, so with checkLocked set only items
                    // explicitly stored as 0 are shown.
                    int locked = 1;
                    if (PlayerPrefs.HasKey(itemPrototype.name + ".locked"))
                        locked = PlayerPrefs.GetInt(itemPrototype.name + ".locked");

                    if (locked == 0 || !checkLocked)
                    {
                        var slot = slots[j++];
                        slot.gameObject.SetActive(true);
                        slot.SendMessage("OnLoad", new object[] { itemPrototype, content[i] }, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
    }

    void UpdateInventory()
    {
        if (PlayerPrefs.HasKey(inventoryKey) && inventoryValue != PlayerPrefs.GetString(inventoryKey))
        {
            int prevLength = 0;
            if (inventoryValue != null)
                prevLength = inventoryValue.Length;
            int newLength = PlayerPrefs.GetString(inventoryKey).Length;

            Clear();
            Load();

            // Load has just stored the new string, so the null test passes here and colors reset
            // whenever the new string is longer, including the first load and a path replacing a
            // 5-character "empty".
            if (inventoryValue != null && prevLength < newLength)
            {
                foreach (var rend in GetComponentsInChildren<SpriteRenderer>())
                    rend.color = Color.white;
                foreach (var label in GetComponentsInChildren<TextMesh>())
                    label.color = Color.white;
            }
        }
    }

    void Clear()
    {
        foreach (Transform slot in slots)
            slot.gameObject.SetActive(false);
    }

    void HandleMsg()
    {
        if (PlayerPrefs.HasKey(inventoryKey + ".NoFreeSpaceMsg"))
        {
            if (GetComponent<BlinkImagesAnimation>())
            {
                GetComponent<BlinkImagesAnimation>().Activate();
            }
            PlayerPrefs.DeleteKey(inventoryKey + ".NoFreeSpaceMsg");
        }
    }
}
