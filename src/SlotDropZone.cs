/*
 * Shows and stores which items sit in an equipment slot, keeping all slots of one kind as a
 * '|'-separated list in PlayerPrefs. Each entry is a Resources path such as
 * "Prefabs/Weapons/<name>", or "empty". Start picks the key and folder from slotType and must run
 * before OnDrop or UpdateSlotContent, which both read that key.
 */
using UnityEngine;

public class SlotDropZone : MonoBehaviour, IDropZone
{
    public SlotType slotType;
    public int slotIndex;

    private string inventoryPath;
    private string prefabFolder;
    public string InventoryPath { get { return inventoryPath; } }

    void Start()
    {
        switch (slotType)
        {
            case SlotType.ChargeSlot: inventoryPath = "EquippedCharges"; prefabFolder = "Charges"; break;
            case SlotType.WeaponSlot: inventoryPath = "EquippedWeapon"; prefabFolder = "Weapons"; break;
        }
        UpdateSlotContent();
    }

    public void OnDrop(Transform obj)
    {
        // Empty entries are dropped on split, so the trailing '|' written below never adds a slot.
        string[] slots = PlayerPrefs.GetString(inventoryPath).Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);

        string itemName = "Prefabs/" + prefabFolder + "/" + obj.name;
        // An item already in any slot of this kind is not placed a second time.
        foreach (string slot in slots)
        {
            if (slot == itemName)
            {
                return;
            }
        }

        // Example: "empty|empty|empty" with slotIndex 1 and a dropped weapon named Bow becomes
        // "empty|Prefabs/Weapons/Bow|empty|". With fewer entries than slotIndex + 1 nothing is
        // saved.
        if (slots.Length >= slotIndex + 1)
        {
            slots[slotIndex] = itemName;
            string result = string.Empty;
            foreach (string str in slots)
            {
                result += str + "|";
            }
            PlayerPrefs.SetString(inventoryPath, result);
        }
        UpdateSlotContent();
    }

    public void UpdateSlotContent()
    {
        if (PlayerPrefs.HasKey(inventoryPath))
        {
            string[] slots = PlayerPrefs.GetString(inventoryPath).Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (slots.Length >= slotIndex + 1)
            {
                string itemName = slots[slotIndex];

                if (itemName != "empty")
                {
                    print(itemName);
                    Transform item = Resources.Load<Transform>(itemName);

                    // If no prefab is found at the path, the icon keeps its previous sprite.
                    if (item)
                    {
                        Transform icon = transform.FindChild("Image");
                        icon.GetComponent<SpriteRenderer>().sprite = item.GetComponent<Item>().image;
                    }
                }
                else
                {
                    transform.FindChild("Image").GetComponent<SpriteRenderer>().sprite = null;
                    // The collider is reset to 1 by 1 so the empty slot keeps a hit area.
                    transform.FindChild("Image").GetComponent<BoxCollider2D>().size = new Vector2(1, 1);
                }
            }
        }
        else
        {
            // The first run seeds three empty slots; the icon is not refreshed until the next
            // call.
            PlayerPrefs.SetString(inventoryPath, "empty|empty|empty");
        }
    }
}
