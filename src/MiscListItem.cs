/*
 * Fills a shop row for a countable item: its image, limit label, localised name id, up to three
 * info lines, and the buy button's item and cost. An item with zero unlock cost is saved as
 * unlocked. The owned count is read from the item name plus .count and defaults to 0.
 */
using UnityEngine;

public class MiscListItem : ListItem 
{
	private Item item;
	private TextMesh countLabel;

	public override void LoadItem(Transform item)
	{
		this.item = item.GetComponent<Item>();

		transform.FindChild("Image").GetComponent<SpriteRenderer>().sprite = this.item.image2;
		countLabel = transform.FindChild("CountLabel").GetComponent<TextMesh>();
		transform.FindChild("CountLabel2").GetComponent<TextMesh>().text = "/ " + this.item.countLimit;

		transform.FindChild("Name").GetComponent<Localization>().id = this.item.name;
		for(int i = 0; i < this.item.info.Length && i < 3; i++)
			transform.FindChild("Info").FindChild("Label"+(i+1)).GetComponent<TextMesh>().text = this.item.info[i];

		RelativePositioning[] rps = transform.FindChild("Unlocked").GetComponentsInChildren<RelativePositioning>();
		foreach(RelativePositioning rp in rps)
			rp.Start();


		//Unlock
		if(this.item.unlockCost == 0) 
			PlayerPrefs.SetInt(item.name + ".locked", 0);

		transform.FindChild("Unlocked").FindChild("BuyButton").GetComponent<BuyCharge>().item = this.item;
		transform.FindChild("Unlocked").FindChild("BuyButton").FindChild("CostLabel").GetComponent<TextMesh>().text = this.item.cost.ToString();


		OnCountUpdate();
	}

	private void OnCountUpdate()
	{
		int count = 0;
		if(PlayerPrefs.HasKey(item.transform.name + ".count")) 
			count = PlayerPrefs.GetInt(item.transform.name + ".count");

		// Example: a countLimit of 5 and a stored count of 5 hide the buy button; a count of -1
		// shows ∞ and keeps the button unless the limit is also -1.
		if(count == item.countLimit)
			transform.FindChild("Unlocked").FindChild("BuyButton").gameObject.SetActive(false);

		if(count == -1)
			countLabel.text = "∞";
		else
			countLabel.text = count.ToString();
	}

}
