/*
 * Marks a GUI weapon button as the equipped one by doubling its scale, and shows the matching
 * weapon under the Hero. Activate on an unequipped button first unequips the first equipped button
 * under GUI/Weapons, or else the GUI/WeaponSlot button, and then equips itself. Equip enables only
 * the Hero/Weapon child whose name matches the referenced item, instantiates one if none matches,
 * and then calls Hero.UpdateWeapon. Update shows the PlayerPrefs number stored under the key that
 * UpdateKeyPath chooses.
 */
using UnityEngine;

public class EquipWeapon : Activatable {

    public bool equipped;

    private TextMesh text;
    private ItemReference itemRef;
    private float diff;

	public AudioSource audioSource;

    private string keyPath;
	private Global global;

    void Start () 
    {
		global = GameObject.Find("global").GetComponent<Global>();
		
        text = GetComponentInChildren<TextMesh>();
        itemRef = GetComponent<ItemReference>();
        var label = transform.Find("Label");

        if (label)
            label.localPosition = new Vector3(Mathf.Abs(label.localPosition.x), label.localPosition.y, label.localPosition.z);

        UpdateKeyPath();
	}

    public override void Activate()
    {
        if (!equipped)
        {
            bool unequipSucc = false;
            foreach (var slot in GameObject.Find("GUI").transform.FindChild("Weapons").GetComponentsInChildren<EquipWeapon>())
            {
                if (slot.equipped)
                {
                    slot.Unequip();
                    unequipSucc = true;
                    break;
                }
            }

            if (!unequipSucc)
            {
                var defaultSlot = GameObject.Find("GUI").transform.FindChild("WeaponSlot").GetComponent<EquipWeapon>();
                if (defaultSlot && defaultSlot.equipped)
                    defaultSlot.Unequip();
            }

            Equip();
        }
    }

    public void Unequip()
    {
        // Undoes Equip: the button shrinks by half while the label's scale and x offset double, so
        // the label keeps the same size and place on screen.
        transform.localScale = new Vector3(transform.localScale.x / 2, transform.localScale.y / 2, transform.localScale.z / 2);

        var label = transform.Find("Label");
        if (label)
        {
            label.localScale = new Vector3(label.transform.localScale.x * 2, label.transform.localScale.y * 2, label.transform.localScale.z * 2);
            label.localPosition = new Vector3(label.localPosition.x * 2, label.localPosition.y, label.localPosition.z);
        }

        equipped = false;
    }

    public void Equip()
    {
		if (audioSource)
		{
			audioSource.Play();
		}
		
        // Doubling the button while halving the label's scale and x offset leaves the label
        // unchanged on screen; a label at x 0.6 under scale 1 moves to x 0.3 under scale 2, still
        // 0.6 in world terms.
        transform.localScale = new Vector3(transform.localScale.x * 2, transform.localScale.y * 2, transform.localScale.z * 2);

        var label = transform.Find("Label");
        if (label)
        {
            label.localScale = new Vector3(label.localScale.x * 0.5f, label.transform.localScale.y * 0.5f, label.transform.localScale.z * 0.5f);
            label.localPosition = new Vector3(label.localPosition.x / 2, label.localPosition.y, label.localPosition.z);
        }

        equipped = true;


        bool exist = false;

        Transform weapons = GameObject.Find("Hero").transform.FindChild("Weapon");

        foreach (Transform wep in weapons)
        {
            if (wep.name != itemRef.item.name)
            {
                wep.gameObject.SetActive(false);
            }
            else
            {
                wep.gameObject.SetActive(true);
                exist = true;
            }
        }

        if (!exist)
        {
            Transform item = Instantiate(GetComponent<ItemReference>().item);
            // The copy is renamed to the prefab's name, dropping Unity's "(Clone)" suffix, so the
            // name match above finds it on later equips.
            item.name = GetComponent<ItemReference>().item.name;
            item.parent = GameObject.Find("Hero").transform.FindChild("Weapon");
            // Parenting keeps the world position, so this copies the prefab's stored position into
            // the local offset under Hero/Weapon.
            item.localPosition = item.position;
        }

        GameObject.Find("Hero").GetComponent<Hero>().UpdateWeapon();
    }

    void Update()
    {
        if (text && PlayerPrefs.HasKey(keyPath))
        {
            text.text = PlayerPrefs.GetInt(keyPath).ToString();
        }
    }

    void UpdateKeyPath()
    {
		// In temp-items mode the key uses the temp suffixes and its stored value is reset on every
		// call, to -1 for "Simple bow" and to 0 otherwise; that reset also runs whenever the item
		// reference changes.
		if (Global.Instance.useTempItems && itemRef != null && itemRef.item != null)
		{
			if (itemRef.item.GetComponent<Weapon>())
			{
				keyPath = itemRef.item.name + ".tempCharges";
			}
			else
			{
				keyPath = itemRef.item.name + ".tempCount";
			}
			
			if (itemRef.item.name == "Simple bow")
			{
				PlayerPrefs.SetInt(keyPath, -1);
			}
			else
			{
				PlayerPrefs.SetInt(keyPath, 0);
			}
			
		}
		else
		{
	        // Otherwise Weapon items read "<name>.charges" and other items read "<name>.count",
	        // the same keys EquipItem checks.
	        if (itemRef != null && itemRef.item != null)
	        {
	            if (itemRef.item.GetComponent<Weapon>())
					{
	                keyPath = itemRef.item.name + ".charges";
					}
					else
					{
	                keyPath = itemRef.item.name + ".count";
					}
	        }
		}
    }

    void OnItemRefChanged()
    {
        UpdateKeyPath();
        // An equipped button is unequipped and then reactivated, so its scale returns to normal
        // before being doubled again and the Hero switches to the new item's weapon.
        if (equipped)
        {
            Unequip();
            Activate();
        }
    }
}
