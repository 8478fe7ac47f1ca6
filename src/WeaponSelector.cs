/*
 * Restores the equipped weapon slots under this object from the saved 'EquippedWeapon' list. Start
 * must find the Hero before OnRefresh runs, because OnRefresh calls the Hero's UpdateWeapon for
 * each slot it fills. The parent's WeaponSlot is set to the Simple bow prefab before anything
 * else.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponSelector : MonoBehaviour
{
	
	private Hero hero;
	// Use this for initialization
	void Start ()
	{
		this.hero = GameObject.Find("Hero").GetComponent<Hero>();
		this.OnRefresh();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	private void OnRefresh()
	{
		//Set simple bow to weaponslot
		transform.parent.FindChild("WeaponSlot").GetComponent<ItemReference>().item = Resources.Load<Transform>("Prefabs/Weapons/Simple bow");
		
		//Hide weaponslots
		List<Transform> chSlots = new List<Transform>();
		// Slots are collected in child order and all of them hidden; only those refilled below are
		// shown again.
		foreach (Transform ch in transform)
		{
			if (ch.name.Contains("WeaponSlot"))
			{
				chSlots.Add(ch);
				ch.gameObject.SetActive(false);
			}
		}
		
		//Rebuild from save
		if (PlayerPrefs.HasKey("EquippedWeapon"))
		{
			string[] names = PlayerPrefs.GetString("EquippedWeapon").Split(new char[] {'|'}, System.StringSplitOptions.RemoveEmptyEntries);
		    // ch_i walks the saved names, while wp_i advances only when a weapon with charges
		    // takes a slot, so emptied entries leave no gap between filled slots.
		    for (int ch_i = 0, wp_i = 0; ch_i < names.Length; ch_i++)
		    {
		    	Transform wp = Resources.Load<Transform>(names[ch_i]);
		    	if (wp)
		    	{
		    		int locked = 0;
					int count = 0;
		    		if (PlayerPrefs.HasKey(wp.name + ".charges")) count = PlayerPrefs.GetInt(wp.name + ".charges");
		    		// A missing charges key counts as 0. That entry becomes 'empty' and the list
		    		// is saved again; for example, names A and B with B out of charges save as
		    		// 'A|empty|'.
		    		if (count == 0)
					{
						names[ch_i] = "empty";
						string value = string.Empty;
						foreach (string n in names)
						{
							value += n + "|";
						}
						PlayerPrefs.SetString("EquippedWeapon", value);
					}
					else
					{
						Transform ch = null;
						try {
			    		if (wp_i >= 0 && wp_i < chSlots.Count)
						{
							ch = chSlots[wp_i ++];
			    			// A slot whose name is not exactly 'WeaponSlot' is still used up, but
			    			// it stays hidden.
			    			if (ch && ch.name == "WeaponSlot")
							{
								if (locked == 0)
								{
									Item item = wp.GetComponent<Item>();
									ch.gameObject.SetActive(true);
				    				if (ch.GetComponent<ItemReference>()) ch.GetComponent<ItemReference>().item = wp;
				    				ch.GetComponent<SpriteRenderer>().sprite = item.icon;
				    				Destroy(ch.GetComponent<BoxCollider2D>());
				    				ch.gameObject.AddComponent<BoxCollider2D>();
				    				ch.gameObject.SendMessage("OnItemRefChanged", SendMessageOptions.DontRequireReceiver);
				    				
				    				//Tell hero to update weapon
				    				this.hero.UpdateWeapon();
								}
								else
									ch.gameObject.SetActive(false);
							}
						}
						} catch (UnityException ue) {}
					}
				}
			}
		}
	}
}
