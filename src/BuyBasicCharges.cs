using UnityEngine;

/// <summary>
/// Buys a pack of ten charges for item at chargePackCost gold: "&lt;name&gt;.charges" for a weapon,
/// "&lt;name&gt;.count" otherwise; fewer, at the same price each, where countLimit stops at less.
/// </summary>
public class BuyBasicCharges : Activatable
{
	public Item item;
	public float chargePackCost;

	public override void Activate()
	{
		// A pack that costs nothing is a weapon with unlimited charges: there is nothing to buy.
		if (item && chargePackCost > 0)
		{
			// Only as many as countLimit (0: no limit) leaves room for are added and paid for.
			int count = 10;
			if (item.countLimit > 0)
				count = Mathf.Min(10, item.countLimit - PlayerPrefs.GetInt(item.transform.name + (item is Weapon ? ".charges" : ".count")));
			if (count <= 0)
				return;
			float cost = chargePackCost * count / 10;
			float gold = PlayerPrefs.GetFloat("gold");
			if (gold < cost)
			{
				GameObject.Find("TooltipProcessor").GetComponent<TooltipProcessor>().ShowMessage();
				return;
			}
			PlayerPrefs.SetFloat("gold", gold - cost);
			WalletReport.WalletWithdraw("BuyCharges", cost, "Shop", item.name);
			InGameAdd.Add(item.transform, count);

			// The row is the button's parent, or one level higher when it sits under "Unlocked".
			Transform row = transform.parent.name == "Unlocked" ? transform.parent.parent : transform.parent;
			row.SendMessage("OnCountUpdate", SendMessageOptions.DontRequireReceiver);
			if (Achievements.AchievementsController.Instance != null)
				Achievements.AchievementsController.Instance.OnEvent("OnTrade", null);
		}
	}

	/// <summary>
	/// ItemDisplay's buy button: prices ten of the charge it counts, as WeaponListItem does, and
	/// hides the button when they cost nothing.
	/// </summary>
	void OnSetItem(Item item)
	{
		this.item = item;
		float chargeCost = item.cost;
		if (item is Weapon)
			chargeCost = item is SocketWeapon && (item as SocketWeapon).chargePrototype ? (item as SocketWeapon).chargePrototype.GetComponent<Item>().cost : 0;
		chargePackCost = chargeCost * 10;
		transform.FindChild("Cost").GetComponent<TextMesh>().text = chargePackCost.ToString();
		gameObject.SetActive(chargePackCost > 0);
	}

	public void ActivateButton()
	{
		gameObject.SetActive(true);
	}
}
