/*
 * Fills one shop row for a potion from its Item: the image, the localized name, up to three info
 * lines, and a count read from PlayerPrefs. The lock state is stored in PlayerPrefs under the
 * object's name plus ".locked". It decides whether the row shows the buy panel, or the unlock
 * panel with the episode and level that unlock the potion. OnUnlock later switches a locked row
 * over to the buy panel.
 */
using UnityEngine;

public class PotionListItem : ListItem
{
	Item item;
	TextMesh countLabel;

	public override void LoadItem(Transform item)
	{
		this.item = item.GetComponent<Item>();

		transform.FindChild("PotionImage").GetComponent<SpriteRenderer>().sprite = this.item.image2;
		countLabel = transform.FindChild("PotionCountLabel").GetComponent<TextMesh>();
		transform.FindChild("PotionName").GetComponent<Localization>().id = this.item.name;

		// Only Label1 to Label3 are filled, so extra info entries are ignored, and fewer entries
		// leave the remaining labels as they were.
		for(int i = 0; i < this.item.info.Length && i < 3; ++i)
		{
			transform.FindChild("Info").FindChild("Label" + (i + 1).ToString()).GetComponent<TextMesh>().text = this.item.info[i];
		}

		// Start is run on every RelativePositioning in both panels before either panel is
		// deactivated below.
		foreach(RelativePositioning rel in transform.FindChild("Locked").GetComponentsInChildren<RelativePositioning>())
		{
			rel.Start();
		}

		foreach(RelativePositioning rel in transform.FindChild("Unlocked").GetComponentsInChildren<RelativePositioning>())
		{
			rel.Start();
		}

		// A potion with no unlock cost is stored as unlocked, so it goes straight to the buy
		// panel.
		if(this.item.unlockCost == 0)
			PlayerPrefs.SetInt(item.name + ".locked", 0);

		// With no stored key, a potion counts as locked.
		var locked = 1;
		
		if(PlayerPrefs.HasKey(item.name + ".locked"))
			locked = PlayerPrefs.GetInt(item.name + ".locked");


		if(locked == 0)
		{
			transform.FindChild("Locked").gameObject.SetActive(false);
			
			transform.FindChild("Unlocked").FindChild("BuyPotionButton").GetComponent<BuyCharge>().item = this.item;
			
			transform.FindChild("Unlocked").FindChild("BuyPotionButton").FindChild("CostLabel").GetComponent<TextMesh>().text = this.item.cost.ToString();
		}
		else
		{	
			// These fallback texts are replaced by the "GameMenu" translations when a Localization
			// object exists and returns them.
			string[] unlocksAt = {
				"unlocksat",
				"episode",
				"level"
			};

			var localManagerGO = GameObject.Find("Localization");
			if(localManagerGO)
			{
				var localManager = localManagerGO.GetComponent<LocalizationManager>();
				// Starting the manager here lets Text be read even when this row is built before
				// the manager's own Start has run.
				if(!localManager.isStarted())
					localManager.Start();

				for(int i = 0; i < unlocksAt.Length; ++i)
				{
					var text = localManager.Text("GameMenu", unlocksAt[i]);
					if(text != null)
						unlocksAt[i] = text;
				}
			}

			transform.FindChild("Unlocked").gameObject.SetActive(false);
			transform.FindChild("Locked").gameObject.SetActive(true);
			transform.FindChild("Locked").FindChild("UnlockLabel").GetComponent<TextMesh>().text = unlocksAt[0] + " :";
			// For example, unlockEpisode 2 and unlockLevel 5 give "episode 2," and "level 5" with
			// the fallback texts.
			transform.FindChild("Locked").FindChild("UnlockLabel1").GetComponent<TextMesh>().text = unlocksAt[1] + " " + this.item.unlockEpisode.ToString() + ",";
			transform.FindChild("Locked").FindChild("UnlockLabel2").GetComponent<TextMesh>().text = unlocksAt[2] + " " + this.item.unlockLevel.ToString();
			transform.FindChild("Locked").FindChild("UnlockPotionButton").GetComponent<Unlock>().item = this.item;
			transform.FindChild("Locked").FindChild("UnlockPotionButton").FindChild("CostLabel").GetComponent<TextMesh>().text = this.item.unlockCost.ToString();
		}

		OnCountUpdate();
	}

	/// <summary>
	/// A missing ".count" key shows 0, and the value -1 shows the infinity sign instead of a
	/// number.
	/// </summary>
	void OnCountUpdate()
	{
		//count
		var count = 0;
		if(PlayerPrefs.HasKey(item.transform.name + ".count"))
			count = PlayerPrefs.GetInt(item.transform.name + ".count");
		
		if(count == -1)
		{
			countLabel.text = "∞";
		}
		else
		{
			countLabel.text = count.ToString();
		}
	}

	/// <summary>
	/// Performs the same buy-panel setup as the unlocked branch of LoadItem, for a row that was
	/// built while locked.
	/// </summary>
	void OnUnlock()
	{

		transform.FindChild("Locked").gameObject.SetActive(false);
		
		transform.FindChild("Unlocked").gameObject.SetActive(true);
		transform.FindChild("Unlocked").FindChild("BuyPotionButton").GetComponent<BuyCharge>().item = item;
		
		transform.FindChild("Unlocked").FindChild("BuyPotionButton").FindChild("CostLabel").GetComponent<TextMesh>().text = item.cost.ToString();
	}
}
