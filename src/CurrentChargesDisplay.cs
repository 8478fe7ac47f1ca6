/*
 * HUD that shows the active weapon's ammo as a row of charge icons and its cooldown as a fill.
 * Update looks up the hero's active weapon and quiver again whenever the cached weapon is missing
 * or inactive. It rebuilds the icon row when the weapon's charge prototype changes, sets the icons
 * to match the quiver's ammo, and sets the PartTransparency fill from the cooldown.
 */
using UnityEngine;
using System.Collections.Generic;

public class CurrentChargesDisplay : MonoBehaviour {
	// Use this for initialization
	
	Transform chargePrototype;
	SocketWeapon weapon;
	Quiver quiver;
	Transform inventory;
	InventoryItem item;
	SpriteRenderer sprite;
	TextMesh label;
    PartTransparency partTransparency;
	bool emptyQuiver;
	Charge charge;
	int _currentAmmo;
	List<SpriteRenderer> ammoRenderers;
	void Start () {
		ammoRenderers = new List<SpriteRenderer>();
        sprite = GetComponentInChildren<SpriteRenderer>();
        label = GetComponentInChildren<TextMesh>();
        partTransparency = GetComponentInChildren<PartTransparency>();
	}
	
	// Update is called once per frame
	void Update () {
		
		
		if(!weapon || !weapon.gameObject.activeInHierarchy)
		{
            UpdateReferences();
		}
		
		
		
		// A new prototype means finding its inventory item, destroying the old icons and creating
		// one icon per quiver slot.
		if(weapon.chargePrototype != chargePrototype)
		{
			// Setting -1 makes the icon refresh below run in this same frame.
			_currentAmmo = -1;
			chargePrototype = weapon.chargePrototype;
			charge = chargePrototype.GetComponent<Charge>();
			
			foreach(InventoryItem item in inventory.GetComponentsInChildren<InventoryItem>())
			{
				if(item.obj == chargePrototype)
				{
					this.item = item;
					break;
				}
			}
			
			foreach(SpriteRenderer renderer in ammoRenderers)
			{
				Destroy(renderer.transform.gameObject);
			}
			
			ammoRenderers.Clear();
			
			for(int i = 0; i < quiver.maxAmmo; i++)
			{
				GameObject obj = new GameObject();
				obj.transform.parent = transform;
				obj.name = i.ToString();
				SpriteRenderer renderer = obj.AddComponent<SpriteRenderer>();
				renderer.sprite = charge.unloadedCharge;
				RelativePositioning positioning = obj.AddComponent<RelativePositioning>();
				// Icons are spaced 1.5 apart starting at x 15, so the third icon (i = 2) sits at x
				// 18.
				positioning.x = 15 + 1.5f * i;
				positioning.y = 14.5f;
				SpriteSizing sizing = obj.AddComponent<SpriteSizing>();
				sizing.isSquare = true;
				sizing.width = 6;
				
				ammoRenderers.Add(renderer);
			}
			
			
		}
		
		if(chargePrototype && quiver.currentAmmo != _currentAmmo)
		{	
			
			if(quiver.currentAmmo == 0)
			{
				emptyQuiver = true;
			}
			
			for(int i = 0; i < quiver.maxAmmo; i++)
			{
				// Slots below currentAmmo show loaded charges; e.g. 2 of 5 gives two loaded icons
				// and three unloaded ones.
				if(i < quiver.currentAmmo)
				{
					ammoRenderers[i].sprite = charge.loadedCharge;
				}
				else
				{
					ammoRenderers[i].sprite = charge.unloadedCharge;
				}
			}
		}
		
        if (partTransparency)
        {
            // The fill is timer divided by cooldown, e.g. 1.5 of 3 seconds gives 0.5.
            partTransparency.percent = weapon.GetCooldownTimer() / weapon.GetCooldown();
        }
	}

    void UpdateReferences()
    {
        
        // The first active child under the hero's Weapon child is used, and the weapon and quiver
        // are both taken from it.
        foreach(Transform child in GameObject.Find("Hero").transform.FindChild("Weapon"))
        {
            if (child.gameObject.activeInHierarchy)
            {
                weapon = child.GetComponent<SocketWeapon>();
                quiver = child.GetComponent<Quiver>();
                break;
            }
        }

        inventory = GameObject.Find("Hero").transform.FindChild("Inventory");
    }
}
