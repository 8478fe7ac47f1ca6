/*
 * Sets up one row of a weapon list from an item prefab. It fills in the picture, the localized
 * name, up to three info lines and an owned count. It then shows either an unlocked panel that
 * sells ten charges or a locked panel with the unlock terms and price. Lock and count state come
 * from PlayerPrefs under keys built from the item's object name. LoadItem drives the whole setup
 * and ends with OnCountUpdate; OnUnlock runs only when the saved lock flag is 0.
 */
using UnityEngine;

public class WeaponListItem : ListItem
{

	//Context
	private Item item;
	
	//Fields
	private TextMesh countLabel;
	/// <summary>
	/// PlayerPrefs key of the owned amount: '&lt;name&gt;.charges' for socket weapons and
	/// '&lt;name&gt;.count' for other items.
	/// </summary>
	private string countKey;
	
	public override void LoadItem (Transform itemObj)
	{
		if (itemObj) {
			this.item = itemObj.GetComponent<Item>();
			if (this.item)
			{
				if (item is SocketWeapon)
				{
					countKey = item.transform.name + ".charges";
				}
				else
				{
					countKey = item.transform.name + ".count";
				}
				transform.FindChild("WeaponImage").GetComponent<SpriteRenderer>().sprite = item.image;
				countLabel = transform.FindChild("WeaponCountLabel").GetComponent<TextMesh>();
				transform.FindChild("WeaponName").GetComponent<Localization>().id = item.name;
				// Fills Label1 to Label3 in order; info entries past the third are ignored.
				for (int i = 0; i < item.info.Length && i < 3; i++)
				{
					transform.FindChild("Info").FindChild("Label" + (i + 1)).GetComponent<TextMesh>().text = item.info[i];
				}
				
				// Starts every RelativePositioning under both panels before their active states
				// change below; GetComponentsInChildren without arguments skips components on
				// inactive objects.
				RelativePositioning[] positionings = transform.FindChild("Locked").GetComponentsInChildren<RelativePositioning>();
				foreach (RelativePositioning rp in positionings)
				{
					rp.Start();
				}
				
				positionings = transform.FindChild("Unlocked").GetComponentsInChildren<RelativePositioning>();
				foreach (RelativePositioning rp in positionings)
				{
					rp.Start();
				}
				
				if (item.unlockCost == 0)
				{
					PlayerPrefs.SetInt(itemObj.name + ".locked", 0);
				}
				
				// A missing lock key counts as locked. Only a stored 0 unlocks, and a zero
				// unlockCost forces that just above.
				int locked = 1;
				if (PlayerPrefs.HasKey(itemObj.name + ".locked")) locked = PlayerPrefs.GetInt(itemObj.name + ".locked");
				if (locked == 0)
				{
					OnUnlock();
				}
				else
				{
					LocalizationManager lm = null;
					string[] unlockTexts = {"unlocksat", "episode", "level"};
					GameObject locObj = GameObject.Find("Localization");
					if (locObj)
					{
						lm = locObj.GetComponent<LocalizationManager>();
						if (!lm.isStarted()) lm.Start();
						for (int i = 0; i < unlockTexts.Length; i++)
						{
							string txt = lm.Text("GameMenu", unlockTexts[i]);
							if (txt != null) unlockTexts[i] = txt;
						}
					}
					
					transform.FindChild("Unlocked").gameObject.SetActive(false);
					transform.FindChild("Locked").gameObject.SetActive(true);
					// An unlockEpisode of -1 selects the buy-only layout. Otherwise, for episode 2
					// and level 5, the labels read 'unlocksat :', 'episode 2,' and 'level 5', with
					// the words localized when possible.
					if (item.unlockEpisode != -1)
					{
						transform.FindChild("Locked").FindChild("UnlockLabel").GetComponent<TextMesh>().text = unlockTexts[0] + " :";
						transform.FindChild("Locked").FindChild("UnlockLabel1").GetComponent<TextMesh>().text = unlockTexts[1] + " " + item.unlockEpisode + ",";
						transform.FindChild("Locked").FindChild("UnlockLabel2").GetComponent<TextMesh>().text = unlockTexts[2] + " " + item.unlockLevel;
						transform.FindChild("Locked").FindChild("UnlockWeaponButton").GetComponent<Unlock>().item = item;
						if (item is SocketWeapon)
						{
							transform.FindChild("Locked").FindChild("UnlockWeaponButton").FindChild("CostLabel").GetComponent<TextMesh>().text = item.cost + "";
						}
						else
						{
							transform.FindChild("Locked").FindChild("UnlockWeaponButton").FindChild("CostLabel").GetComponent<TextMesh>().text = item.unlockCost + "";
							transform.FindChild("Locked").FindChild("UnlockWeaponButton").GetComponent<Unlock>().autoEquip = false;
						}
					}
					else
					{
						transform.FindChild("Locked").FindChild("UnlockLabel").gameObject.SetActive(false);
						if (lm != null)
						{
							// The 'onlybuy' text is split on '|' with empty parts dropped. At most
							// two parts fill UnlockLabel1 and UnlockLabel2, each moved 2 units
							// lower; a null text gives no parts.
							string[] onlyBuyTexts = (lm.Text("GameMenu", "onlybuy") ?? "").Split(new char[] {'|'}, System.StringSplitOptions.RemoveEmptyEntries);
							for (int i = 0; i < onlyBuyTexts.Length && i < 2; i++)
							{
								TextMesh label = transform.FindChild("Locked").FindChild("UnlockLabel" + (i+1)).GetComponent<TextMesh>();
								label.text = onlyBuyTexts[i];
								RelativePositioning rp = label.GetComponent<RelativePositioning>();
								if (rp) rp.y -= 2f;
							}

							transform.FindChild("Locked").FindChild("UnlockWeaponButton").GetComponent<Unlock>().item = item;
							if (item is SocketWeapon)
							{
								transform.FindChild("Locked").FindChild("UnlockWeaponButton").FindChild("CostLabel").GetComponent<TextMesh>().text = item.cost + "";
							}
							else
							{
								transform.FindChild("Locked").FindChild("UnlockWeaponButton").FindChild("CostLabel").GetComponent<TextMesh>().text = item.unlockCost + "";
								transform.FindChild("Locked").FindChild("UnlockWeaponButton").GetComponent<Unlock>().autoEquip = false;
							}
						}
					}
				}
				// Comes last because it needs countKey and countLabel, which are set above on both
				// the locked and the unlocked path.
				OnCountUpdate();
			}
		}
	}
	
	private void OnCountUpdate()
	{
		int count = 0;
		if (PlayerPrefs.HasKey(this.countKey))
			count = PlayerPrefs.GetInt(this.countKey);
		
		// A stored -1 or an item named 'bow' means unlimited: -1 is stored, the label shows ∞, and
		// any exception while hiding the charge-buying button is swallowed.
		if (count == -1 || item.name == "bow")
		{
			PlayerPrefs.SetInt(this.countKey, -1);
			this.countLabel.text = "∞";
			try
			{
				transform.FindChild("Unlocked").FindChild("BuyChargesButton").gameObject.SetActive(false);
			}
			catch(System.Exception e)
			{
				
			}
		}
		else
		{
			this.countLabel.text = "" + count;
		}
	}
	
	private void OnUnlock()
	{
		transform.FindChild("Locked").gameObject.SetActive(false);
		transform.FindChild("Unlocked").gameObject.SetActive(true);
		transform.FindChild("Unlocked").FindChild("BuyChargesButton").GetComponent<BuyBasicCharges>().item = item;
		float chargeCost = 0;
		// Socket weapons price a charge from their charge prototype and projectiles from
		// themselves; other items keep 0.
		if (item is SocketWeapon)
		{
			chargeCost = (item as SocketWeapon).chargePrototype.GetComponent<Item>().cost;
		}
		else if (item is Projectile)
		{
			chargeCost = item.cost;
		}
		// A pack is ten charges, so a charge cost of 15 gives a pack cost and label of 150.
		transform.FindChild("Unlocked").FindChild("BuyChargesButton").GetComponent<BuyBasicCharges>().chargePackCost = (chargeCost * 10);
		transform.FindChild("Unlocked").FindChild("BuyChargesButton").FindChild("CostLabel").GetComponent<TextMesh>().text = (chargeCost * 10) + "";
	}
}
