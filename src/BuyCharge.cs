using UnityEngine;

/// <summary>
/// Buys one of item for item.cost gold into "&lt;name&gt;.count", up to item.countLimit (0 means no
/// limit).
/// </summary>
public class BuyCharge : Activatable
{
	public Item item;

	public override void Activate()
	{
		if (item)
		{
			int count = PlayerPrefs.GetInt(item.transform.name + ".count");
			if (item.countLimit > 0 && count >= item.countLimit)
				return;
			float gold = PlayerPrefs.GetFloat("gold");
			if (gold < item.cost)
			{
				GameObject.Find("TooltipProcessor").GetComponent<TooltipProcessor>().ShowMessage();
				return;
			}
			PlayerPrefs.SetFloat("gold", gold - item.cost);
			WalletReport.WalletWithdraw("Buy", item.cost, "Shop", item.name);
			PlayerPrefs.SetInt(item.transform.name + ".count", count + 1);

			// The row is the button's parent, or one level higher when it sits under "Unlocked".
			Transform row = transform.parent.name == "Unlocked" ? transform.parent.parent : transform.parent;
			row.SendMessage("OnCountUpdate", SendMessageOptions.DontRequireReceiver);
			if (Achievements.AchievementsController.Instance != null)
				Achievements.AchievementsController.Instance.OnEvent("OnTrade", null);
		}
	}
}
