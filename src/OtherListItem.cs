/*
 * Fills a shop row for an in-app purchase item: its image, its name (also set as the localisation
 * id), up to three info lines, and the buy button's item transform.
 */
using UnityEngine;

public class OtherListItem : ListItem 
{
	private Item item;

	public override void LoadItem(Transform item)
	{
		this.item = item.GetComponent<Item>();
		
		transform.FindChild("Image").GetComponent<SpriteRenderer>().sprite = this.item.image2;
		transform.FindChild("Name").GetComponent<TextMesh>().text = this.item.name;
		transform.FindChild("Name").GetComponent<Localization>().id = this.item.name;
		for(int i = 0; i < this.item.info.Length && i < 3; i++)
			transform.FindChild("Info").FindChild("Label"+(i+1)).GetComponent<TextMesh>().text = this.item.info[i];

		transform.FindChild("BuyButton").GetComponent<BuyInAppItem>().itemObj = this.item.transform;
	}
}
