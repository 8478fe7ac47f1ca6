/*
 * Clears one slot of a saved equip list, using the slot index and PlayerPrefs key held by the
 * parent SlotDropZone, then refreshes the zone.
 */
using System;
using UnityEngine;

public class UnequipItem : Activatable
{
    public override void Activate()
    {
        //Get SlotDropZone index
        int index = transform.parent.GetComponent<SlotDropZone>().slotIndex;
        string path = transform.parent.GetComponent<SlotDropZone>().InventoryPath;

        //Get currently equpped items
        var currentlyEquipped = PlayerPrefs.GetString(path).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

        //Remove selected from currently equpped
        if (currentlyEquipped.Length >= (index + 1))
        {
            // The slot keeps its place so other indices stay valid: "A|B|C|" with index 1 is saved
            // as "A|empty|C|". An index past the list leaves prefs untouched.
            currentlyEquipped[index] = "empty";
            string equpped = string.Empty;
            foreach (var item in currentlyEquipped)
            {
                equpped += item + "|";
            }
            PlayerPrefs.SetString(path, equpped);
        }

        //Update items list
        transform.parent.GetComponent<SlotDropZone>().UpdateSlotContent();
    }
}
