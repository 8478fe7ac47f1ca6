/*
 * Buys and unlocks a shop item with saved gold, reports the spend, and can put the item into the
 * first free equip slot. Activate checks price and lock state. UnlockItem writes the unlocked
 * flag, messages the owning list item and does the auto-equip. OnSetItem rebinds the item, shows
 * its cost and turns auto-equip off.
 */
using System;
using UnityEngine;

public class Unlock : Activatable
{
    public Item item;
    public bool autoEquip = true;

    public override void Activate()
    {
        if (item)
        {
            var gold = PlayerPrefs.GetFloat("gold");
            float cost = item.unlockCost;
            // An item with no saved ".locked" key counts as locked, so its first purchase is
            // allowed.
            int locked = 1;
            if (PlayerPrefs.HasKey(item.transform.name + ".locked"))
            {
                locked = PlayerPrefs.GetInt(item.transform.name + ".locked");
            }
            // Too little gold only shows the tooltip. A purchase needs enough gold and a lock
            // value of exactly 1, so an unlocked item is not charged again.
            if (gold < cost)
            {
                GameObject.Find("TooltipProcessor").GetComponent<TooltipProcessor>().ShowMessage();
            }
            if (gold >= cost && locked == 1)
            {
                gold -= cost;
                PlayerPrefs.SetFloat("gold", gold);

                WalletReport.WalletWithdraw("Unlock", cost, "Shop", item.name);

                var parameters = new System.Collections.Generic.Dictionary<string, double>();
                parameters.Add(item.name, cost);
                Playscape.Analytics.Report.Instance.ReportItemUnlocked(item.intItemID, parameters);

                UnlockItem();
                if (Achievements.AchievementsController.Instance != null)
                	Achievements.AchievementsController.Instance.OnEvent ("OnItemUnlocked", null);
            }
        }
    }

    private void UnlockItem()
    {
        if (item)
        {
            PlayerPrefs.SetInt(item.transform.name + ".locked", 0);
            // When this sits under a child named "Locked", the list item is the grandparent, so
            // the messages go there.
            if (transform.parent.name == "Locked")
            {
                transform.parent.parent.SendMessage("OnUnlock", SendMessageOptions.DontRequireReceiver);
                transform.parent.parent.SendMessage("OnCountUpdate", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                transform.parent.SendMessage("OnUnlock", SendMessageOptions.DontRequireReceiver);
                transform.parent.SendMessage("OnCountUpdate", SendMessageOptions.DontRequireReceiver);
            }

            if (item is Weapon)
                PlayerPrefs.SetInt("WeaponUnlocked", 1);

            //Auto equip
            if (autoEquip)
            {
                var equippedKey = string.Empty;
                var path = string.Empty;
                //Check item type
                if (item is Weapon)
                {
                    equippedKey = "EquippedWeapon";
                    path = "Weapons";
                }
                if (item is Charge)
                {
                    equippedKey = "EquippedCharges";
                    path = "Charges";
                }

                //Get currently equpped items
                string[] currentlyEquipped;
                if (PlayerPrefs.HasKey(equippedKey))
                {
                    currentlyEquipped = PlayerPrefs.GetString(equippedKey).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                }
                else
                {
                    // A first equip starts from the three empty slots of the equip lists.
                    currentlyEquipped = new string[] { "empty", "empty", "empty" };
                }

                //Get current item
                var itemName = "Prefabs/" + path + "/" + item.transform.name;

                //Check already equpped and skip
                foreach (var e in currentlyEquipped)
                {
                    // An item already in the list ends the method and leaves the list as it is.
                    if (e == itemName)
                        return;
                }

                //Replace
                for (int i = 0; i < 4; i++)
                {
                    // The first "empty" slot takes the item and the whole list is saved with
                    // trailing separators. For example, "W|empty|empty|" becomes
                    // "W|<item>|empty|". With no free slot nothing is saved.
                    if (currentlyEquipped.Length >= (i + 1))
                    {
                        if (currentlyEquipped[i] == "empty")
                        {
                            currentlyEquipped[i] = itemName;
                            string equpped = string.Empty;
                            foreach (var c in currentlyEquipped)
                            {
                                equpped += c + "|";
                            }
                            PlayerPrefs.SetString(equippedKey, equpped);
                            break;
                        }
                    }
                }
            }
        }
    }

    private void OnSetItem(Item item)
    {
        this.item = item;
        if (transform.FindChild("Cost"))
        {
            TextMesh price = transform.FindChild("Cost").GetComponent<TextMesh>();
            if (price)
            {
                price.text = item.unlockCost.ToString();			
            }
        }
        // An item bound this way is not auto-equipped when unlocked.
        autoEquip = false;
    }
}
