using UnityEngine;

/// <summary>
/// Pays cost gold and saves "&lt;itemName&gt;.level" = nextLevel; the row that set the fields then
/// shows the new level.
/// </summary>
public class UpgradeItem : Activatable
{
	public string itemName;
	public int nextLevel;
	public float cost;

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
		if (Achievements.AchievementsController.Instance != null)
		{
			Achievements.AchievementsController.Instance.OnEvent("OnItemUpgraded", null);
			// The row hides this button once the item is at its top level.
			if (!gameObject.activeSelf)
				Achievements.AchievementsController.Instance.OnEvent("OnItemUpgradedMaximum", null);
		}
	}
}
