using UnityEngine;

/// <summary>
/// Pays cost gold and saves "&lt;itemName&gt;.level" = nextLevel; the row that set the fields (or
/// ItemDisplay, through OnSetItem) then shows the new level.
/// </summary>
public class UpgradeItem : Activatable
{
	public string itemName;
	public int nextLevel;
	public float cost;

	private Item item;

	public override void Activate()
	{
		if (string.IsNullOrEmpty(itemName))
			return;
		float gold = PlayerPrefs.GetFloat("gold");
		if (gold < cost)
		{
			GameObject.Find("TooltipProcessor").GetComponent<TooltipProcessor>().ShowMessage();
			return;
		}
		PlayerPrefs.SetFloat("gold", gold - cost);
		WalletReport.WalletWithdraw("Upgrade", cost, "Shop", itemName);
		PlayerPrefs.SetInt(itemName + ".level", nextLevel);

		// The row is the button's parent, or one level higher when it sits under "Unlocked".
		Transform row = transform.parent.name == "Unlocked" ? transform.parent.parent : transform.parent;
		row.SendMessage("OnUpgrade", SendMessageOptions.DontRequireReceiver);
		row.SendMessage("OnLevelUpdate", SendMessageOptions.DontRequireReceiver);
		if (item)
			OnSetItem(item);
		if (Achievements.AchievementsController.Instance != null)
		{
			Achievements.AchievementsController.Instance.OnEvent("OnItemUpgraded", null);
			// The row (the display: OnSetItem) hides this button once the item is at its top level.
			if (!gameObject.activeSelf)
				Achievements.AchievementsController.Instance.OnEvent("OnItemUpgradedMaximum", null);
		}
	}

	/// <summary>
	/// ItemDisplay's upgrade button: the item's next level and its cost, from the levels that
	/// ItemDisplay.OnLevelUpdate reads; the button is hidden at the top level.
	/// </summary>
	void OnSetItem(Item item)
	{
		this.item = item;
		Level[] levels = null;
		if (item is Bow) levels = (item as Bow).levels;
		if (item is ThrowingObjs) levels = (item as ThrowingObjs).levels;
		if (item is CrossBow) levels = (item as CrossBow).levels;
		if (item is Projectile) levels = (item as Projectile).levels;
		if (item is Sling) levels = (item as Sling).levels;
		if (item is InventoryItem) levels = (item as InventoryItem).levels;
		nextLevel = PlayerPrefs.GetInt(item.transform.name + ".level") + 1;
		bool upgradable = levels != null && nextLevel < levels.Length;
		itemName = upgradable ? item.transform.name : null;
		cost = upgradable ? levels[nextLevel].cost : 0;
		gameObject.SetActive(upgradable);
	}
}
