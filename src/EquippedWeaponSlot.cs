/*
 * Shows one entry of the "EquippedWeapon" list and removes it when activated. OnLoad keeps both
 * the prototype Transform and the path string sent by EquippedItemsLoader. Unequip matches that
 * exact path, so weapons from either prefab folder are found. Update shows "<name>.charges" for
 * items with a Weapon component and "<name>.count" otherwise.
 */
using UnityEngine;

public class EquippedWeaponSlot : Activatable
{
    SpriteRenderer image;
    TextMesh text;
    Transform item;
    string itemPath;
    int count;
    bool started;

    void Start()
    {
        image = GetComponent<SpriteRenderer>();
        text = GetComponentInChildren<TextMesh>();

        started = true;
    }

    void Update()
    {
        UpdateCount();
    }

    void OnLoad(object[] itemData)
    {
        if (!started)
            Start();

        var itemObj = itemData[0] as Transform;
        var item = itemObj.GetComponent<Item>();
        // Without an Item component nothing is stored, so any earlier item and path stay in place.
        if (item)
        {
            if (image.GetComponent<SpriteSizing>())
                image.transform.localScale = new Vector2(0, 0);
            image.sprite = item.icon;

            itemPath = itemData[1] as string;
            this.item = itemData[0] as Transform;
        }
    }

    void UpdateCount()
    {
        if (item)
        {
            int newCount = 0;
            if (item.GetComponent<Weapon>())
            {
                if (PlayerPrefs.HasKey(item.name + ".charges"))
                    newCount = PlayerPrefs.GetInt(item.name + ".charges");
            }
            else
            {
                if (PlayerPrefs.HasKey(item.name + ".count"))
                    newCount = PlayerPrefs.GetInt(item.name + ".count");
            }

            // The count starts at 0, so the text is written only once the stored value differs
            // from 0.
            if (count != newCount)
            {
                if (text)
                {
                    text.text = newCount.ToString();
                }
                count = newCount;
            }
        }
    }

    public override void Activate()
    {
        Unequip();
    }

    void Unequip()
    {
        if (PlayerPrefs.HasKey("EquippedWeapon") && item)
        {
            string[] content = PlayerPrefs.GetString("EquippedWeapon").Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);

            // The first matching entry becomes "empty" and the list is saved back with a trailing
            // '|', which EquippedItemsLoader sees as a change and reloads.
            for (int i = 0; i < content.Length; i++)
            {
                if (content[i] == itemPath)
                {
                    content[i] = "empty";
                    break;
                }
            }

            string value = string.Empty;
            foreach (string item in content)
                value += item + "|";

            PlayerPrefs.SetString("EquippedWeapon", value);
        }
    }
}
