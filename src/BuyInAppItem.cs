using UnityEngine;
using IAB;

/// <summary>
/// Buys itemObj with real money through the billing plugin. Only a completed purchase grants it:
/// the item is unlocked and its count (or each item of its pack) raised.
/// </summary>
public class BuyInAppItem : Activatable
{
	public Transform itemObj;

	public override void Activate()
	{
		if (itemObj)
		{
			IABManager.Instance.PurchaseItem(itemObj.GetComponent<Item>().item_id, OnPurchased);
		}
	}

	void OnPurchased(PurchaseState state, string id)
	{
		if (state != PurchaseState.Completed)
			return;

		ItemPack itemPack = itemObj.GetComponent<ItemPack>();
		if (itemPack)
		{
			foreach (PackItem packItem in itemPack.pack)
				InGameAdd.Add(packItem.obj, packItem.count);
		}
		else
			InGameAdd.Add(itemObj, itemObj.GetComponent<Item>().packSize);
		PlayerPrefs.SetInt(itemObj.name + ".locked", 0);

		// The row is the button's parent, or one level higher under "Locked" or "Unlocked".
		Transform row = transform.parent;
		if (row.name == "Locked" || row.name == "Unlocked")
			row = row.parent;
		row.SendMessage("OnUnlock", SendMessageOptions.DontRequireReceiver);
		row.SendMessage("OnCountUpdate", SendMessageOptions.DontRequireReceiver);
		row.SendMessage("OnPurchaseCompleted", id, SendMessageOptions.DontRequireReceiver);
		if (Achievements.AchievementsController.Instance != null)
			Achievements.AchievementsController.Instance.OnEvent("OnTrade", null);
	}
}
