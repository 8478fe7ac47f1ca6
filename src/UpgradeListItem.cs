/*
 * Fills an upgrade row from an Item: its localized name, its image, a current/max level label, and
 * an UpgradeItem button primed with the next level and its price. The saved level comes from
 * "<name>.level", and the maximum comes from the levels array of the first supported item type
 * that matches.
 */
using UnityEngine;

public class UpgradeListItem : ListItem
{
    private Item item;

    public override void LoadItem(Transform item)
    {
        if (item)
        {
            this.item = item.GetComponent<Item>();
            transform.FindChild("Name").GetComponent<Localization>().id = this.item.name;
            transform.FindChild("Image").GetComponent<SpriteRenderer>().sprite = this.item.image2;
            OnUpgrade();
        }
    }

    private void OnUpgrade()
    {
        if (item)
        {
            var currentLevel = 0;
            var maxLevel = 0;
            float nextLevelCost = 0;
            // A missing key means level 0.
            if (PlayerPrefs.HasKey(item.transform.name + ".level"))
            {
                currentLevel = PlayerPrefs.GetInt(item.transform.name + ".level");
            }
            if (item is Bow)
            {
                // The maximum level is the last array index, and the next cost is the following
                // entry's cost. For example, four levels with saved level 1 give "1 / 3" and the
                // cost of levels[2]. At the maximum level the cost stays 0.
                maxLevel = ((Bow)item).levels.Length - 1;
                if (currentLevel != maxLevel)
                {
                    nextLevelCost = ((Bow)item).levels[currentLevel + 1].cost;
                }
            }
            else if (item is ThrowingObjs)
            {
                maxLevel = ((ThrowingObjs)item).levels.Length - 1;
                if (currentLevel != maxLevel)
                {
                    nextLevelCost = ((ThrowingObjs)item).levels[currentLevel + 1].cost;
                }
            }
            else if (item is Charge && ((Charge)item).levels.Length != 0)
            {
                maxLevel = ((Charge)item).levels.Length - 1;
                if (currentLevel != maxLevel)
                {
                    nextLevelCost = ((Charge)item).levels[currentLevel + 1].cost;
                }
            }
            else if (item is InventoryItem && ((InventoryItem)item).levels.Length != 0)
            {
                maxLevel = ((InventoryItem)item).levels.Length - 1;
                if (currentLevel != maxLevel)
                {
                    nextLevelCost = ((InventoryItem)item).levels[currentLevel + 1].cost;
                }
            }
            else if (item is Sling && ((Sling)item).levels.Length != 0)
            {
                maxLevel = ((Sling)item).levels.Length - 1;
                if (currentLevel != maxLevel)
                {
                    nextLevelCost = ((Sling)item).levels[currentLevel + 1].cost;
                }
            }

            // maxLevel 0, from a single level or no matching type, hides the level label. A saved
            // level equal to maxLevel hides the upgrade button; otherwise the button receives the
            // item name, the next level and its cost.
            if (maxLevel == 0)
            {
                transform.FindChild("Level").gameObject.SetActive(false);
            }
            else
            {
                transform.FindChild("Level").GetComponent<TextMesh>().text = currentLevel + " / " + maxLevel;
            }
            if (currentLevel == maxLevel)
            {
                transform.FindChild("UpgradeButton").gameObject.SetActive(false);
            }
            else
            {
                var upgradeButton = transform.FindChild("UpgradeButton").GetComponent<UpgradeItem>();
                upgradeButton.itemName = item.transform.name;
                upgradeButton.nextLevel = currentLevel + 1;
                upgradeButton.cost = nextLevelCost;
                upgradeButton.transform.FindChild("CostLabel").GetComponent<TextMesh>().text = nextLevelCost.ToString();
            }
        }
    }
}
