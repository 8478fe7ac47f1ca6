/*
 * Displays one entry of an equipped list and removes it when activated. OnLoad takes the prototype
 * Transform from the message array and sets its icon, and Update shows that item's "<name>.count"
 * PlayerPrefs value. Activate replaces the entry made of prefabFolder plus the item name in the
 * list under inventoryKey with "empty", and the list loader notices the change and reloads.
 */
using UnityEngine;

public class EquippedItemSlot : Activatable
{
    public SpriteRenderer image;
    public TextMesh text;

    Transform itemObj;
    /// <summary>
    /// The count starts at 0, so a stored count of 0 never overwrites the text.
    /// </summary>
    int count;
    bool started;

    public string inventoryKey;
    public string prefabFolder;

    void Start()
    {
        started = true;
    }

    void Update()
    {
        UpdateCount();
    }
    // Сообщение
    void OnLoad(object[] objArray)
    {
        if (!started)
            Start();

        itemObj = objArray[0] as Transform;
        var item = itemObj.GetComponent<Item>();

        if (item && image)
        {
            if (image.GetComponent<SpriteSizing>())
                image.transform.localScale = new Vector2(0, 0);
            image.sprite = item.icon;
        }
    }

    void UpdateCount()
    {
        if (itemObj)
        {
            int newCount = 0;
            if (PlayerPrefs.HasKey(itemObj.name + ".count"))
                newCount = PlayerPrefs.GetInt(itemObj.name + ".count");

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
        if (PlayerPrefs.HasKey(inventoryKey) && itemObj)
        {
            string[] content = PlayerPrefs.GetString(inventoryKey).Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
            string itemPath = prefabFolder + itemObj.name;

            // Only the first matching entry is cleared, and the list is saved back with a trailing
            // '|' in the same form EquipItem writes.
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

            PlayerPrefs.SetString(inventoryKey, value);
        }
    }
}
