/*
 * Fills one skill row of a list from an Item component and keeps it in step with the unlock and
 * level values saved in PlayerPrefs. LoadItem sets the icon and name, then shows either the locked
 * panel with the unlock cost or the unlocked panel through OnUpgrade. OnUpgrade reads the saved
 * level and finds the item's level table by its concrete type. It then sets the upgrade button,
 * the level label and the progress bar. Keys are the item's transform name plus ".locked" or
 * ".level".
 */
using UnityEngine;

public class SkillListItem : ListItem
{
    private Item item;
    private TextMesh countLabel;

    /// <summary>
    /// Must run before OnUnlock or OnUpgrade, since both read the item field set here.
    /// </summary>
    public override void LoadItem(Transform _item)
    {
        item = _item.GetComponent<Item>();

        transform.FindChild("SkillImage").GetComponent<SpriteRenderer>().sprite = item.image;
        transform.FindChild("SkillName").GetComponent<Localization>().id = item.name;

        // Start is called by hand on the positioning components under both panels so their layout
        // is applied now, before one panel is hidden below.
        foreach (RelativePositioning c in transform.FindChild("Locked").GetComponentsInChildren<RelativePositioning>())
        {
            c.Start();
        }
        foreach (RelativePositioning c in transform.FindChild("Unlocked").GetComponentsInChildren<RelativePositioning>())
        {
            c.Start();
        }

        // With no saved key the item counts as locked; only a stored 0 unlocks it.
        int itemLocked = 1;
        if (PlayerPrefs.HasKey(item.transform.name + ".locked"))
        {
            itemLocked = PlayerPrefs.GetInt(item.transform.name + ".locked");
        }
        if (itemLocked == 0)
        {
            transform.FindChild("Locked").gameObject.SetActive(false);
            OnUpgrade();
        }
        else
        {
            // A locked row shows the bar at 1, the same value a row at level 0 gets.
            transform.FindChild("ProgressBar").GetComponent<PartTransparency>().percent = 1;
            transform.FindChild("Unlocked").gameObject.SetActive(false);
            transform.FindChild("Locked").gameObject.SetActive(true);
            transform.FindChild("Locked").FindChild("UnlockSkillButton").GetComponent<Unlock>().item = item;
            transform.FindChild("Locked").FindChild("UnlockSkillButton").FindChild("CostLabel").GetComponent<TextMesh>().text = item.unlockCost.ToString();
        }
    }

    private void OnUnlock()
    {
        transform.FindChild("Locked").gameObject.SetActive(false);
        transform.FindChild("Unlocked").gameObject.SetActive(true);

        OnUpgrade();
    }

    public Item GetItem()
    {
        return item;
    }
    
    /// <summary>
    /// Level defaults to 0 when nothing is saved. Example: a Bow with 4 levels gives maxLevel 3; at
    /// saved level 1 the button offers levels[2].cost and the label reads "1 / 3".
    /// </summary>
    private void OnUpgrade()
    {     
        int level = 0;
        int maxLevel = 0;
        float nextLevelCost = 0;
        if (PlayerPrefs.HasKey(item.transform.name + ".level"))
        {
            level = PlayerPrefs.GetInt(item.transform.name + ".level");
        }
        if (item is Bow)
        {
            maxLevel = (item as Bow).levels.Length - 1;
            if (level != maxLevel)
            {
                nextLevelCost = (item as Bow).levels[level + 1].cost;
            }
        }
        else if (item is ThrowingObjs)
        {
            maxLevel = (item as ThrowingObjs).levels.Length - 1;
            if (level != maxLevel)
            {
                nextLevelCost = (item as ThrowingObjs).levels[level + 1].cost;
            }
        }
        else if (item is Charge && (item as Charge).levels.Length > 0)
        {
            maxLevel = (item as Charge).levels.Length - 1;
            if (level != maxLevel && level + 1 < (item as Charge).levels.Length)
            {
                nextLevelCost = (item as Charge).levels[level + 1].cost;
            }
        }

        if (level == maxLevel)
        {
            transform.FindChild("Unlocked").FindChild("UpgradeButton").gameObject.SetActive(false);
        }
        else
        {    
            UpgradeItem upgrBtn = transform.FindChild("Unlocked").FindChild("UpgradeButton").GetComponent<UpgradeItem>();
            upgrBtn.itemName = item.transform.name;
            upgrBtn.nextLevel = level + 1;
            upgrBtn.cost = nextLevelCost;
            upgrBtn.transform.FindChild("CostLabel").GetComponent<TextMesh>().text = nextLevelCost.ToString();
        }

        transform.FindChild("Unlocked").FindChild("LevelLabel").GetComponent<TextMesh>().text = level + " / " + maxLevel;

        // Example: level 1 of 4 gives 0.25, so the bar receives 0.75. With no levels above 0 the
        // bar gets 1.
        float percent = maxLevel > 0 ? (float)level / maxLevel : 0;
        transform.FindChild("ProgressBar").GetComponent<PartTransparency>().percent = 1 - percent;
    }

    /// <summary>
    /// Hides the background by zeroing only its alpha; the RGB values stay as they were.
    /// </summary>
    private void OnDeselect()
    {
        SpriteRenderer background = transform.FindChild("Background").GetComponent<SpriteRenderer>();

        Color color = background.color;
        color.a = 0;
        background.color = color;
    }

    private void OnSelect()
    {
        GetComponentInChildren<ShowSkillInfo>().Activate();
    }
}
