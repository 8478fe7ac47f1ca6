/*
 * ListItem is a base class whose LoadItem does nothing. InventoryListItem fills a list cell from
 * an item: LoadItem sets the image sprite, registers drop zones for drag and drop, shows the count
 * widgets and marks the cell loaded. For single-item cells, Start loads an unlocked item at once
 * and hides the count widgets otherwise. Update then keeps checking until the item is unlocked,
 * and once the count label is captured it rewrites it every frame from PlayerPrefs.
 */
using UnityEngine;

public class ListItem : MonoBehaviour
{
    public virtual void LoadItem(Transform item)
    {

    }
}

public class InventoryListItem : ListItem
{
    public Item item;
    public Transform dropSlots;
    public bool noItemList;

    /// <summary>
    /// Captured only after a successful load; while it is null, Update writes no text.
    /// </summary>
    TextMesh countLabel;

    public bool removeLocked = true;

    /// <summary>
    /// Set by LoadItem; stops Update from checking the lock flag again.
    /// </summary>
    bool loaded;

    void Start()
    {
        if (noItemList)
        {
            if (!item)
            {
                // With no item, the count widgets are hidden and nothing is loaded.
                transform.FindChild("CountLabel").gameObject.SetActive(false);
                transform.FindChild("CountImage").gameObject.SetActive(false);
                return;
            }

            // A missing flag counts as locked.
            int isLocked = 1;
            if (PlayerPrefs.HasKey(item.transform.name + ".locked"))
            {
                isLocked = PlayerPrefs.GetInt(item.transform.name + ".locked");
            }

            if (isLocked == 1)
            {
                transform.FindChild("CountLabel").gameObject.SetActive(false);
                transform.FindChild("CountImage").gameObject.SetActive(false);
                return;
            }

            LoadItem(item.transform);

            Transform imageObj = transform.FindChild("Image");

            // The image's collider is swapped for a new one, which Unity sizes to the sprite just
            // set.
            Destroy(imageObj.GetComponent<BoxCollider2D>());
            imageObj.gameObject.AddComponent<BoxCollider2D>();

            countLabel = transform.FindChild("CountLabel").GetComponent<TextMesh>();
        }

    }

    void Update()
    {
        if (!loaded)
        {
            if (noItemList)
            {
				// Checks the lock flag each frame until the item becomes unlocked, then loads it
				// as Start would.
				if (item != null) {
                int isLocked = 1;
                if (PlayerPrefs.HasKey(item.transform.name + ".locked"))
                {
                    isLocked = PlayerPrefs.GetInt(item.transform.name + ".locked");
                }

                if (isLocked == 0)
                {
                    LoadItem(item.transform);

                    Transform imageObj = transform.FindChild("Image");

                    Destroy(imageObj.GetComponent<BoxCollider2D>());
                    imageObj.gameObject.AddComponent<BoxCollider2D>();

                    countLabel = transform.FindChild("CountLabel").GetComponent<TextMesh>();
                }
				}
            }
        }


        if (countLabel)
        {
            if (item)
            {
                int itemCount = 0;

                // Weapons show charges, charges and consumables show count, and other item types
                // show 0.
                if (item is Weapon)
                {
                    if (PlayerPrefs.HasKey(item.transform.name + ".charges"))
                    {
                        itemCount = PlayerPrefs.GetInt(item.transform.name + ".charges");
                    }
                }

                if (item is Charge || item is Consumable)
                {
                    if (PlayerPrefs.HasKey(item.transform.name + ".count"))
                    {
                        itemCount = PlayerPrefs.GetInt(item.transform.name + ".count");
                    }
                }

                countLabel.text = itemCount.ToString();
            }
            else {
                countLabel.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Drop zones come from dropSlots when set, otherwise from the parent's children. They are
    /// appended to the existing list, not replacing it.
    /// </summary>
    public override void LoadItem(Transform item)
    {
        Transform imageObj = transform.FindChild("Image");

        DragAndDrop dragDrop = imageObj.GetComponent<DragAndDrop>();
        if (dragDrop)
        {
            dragDrop.dropObj = item;
            if (dropSlots)
            {
                foreach (SlotDropZone sd in dropSlots.GetComponentsInChildren<SlotDropZone>())
                {
                    dragDrop.dropZones.Add(sd.gameObject);
                }
            }
            else
            {
                foreach (SlotDropZone sd in transform.parent.GetComponentsInChildren<SlotDropZone>())
                {
                    dragDrop.dropZones.Add(sd.gameObject);
                }
            }
        }

        imageObj.GetComponent<SpriteRenderer>().sprite = item.GetComponent<Item>().image;

        int itemCount = 0;

        // The initial label uses the .count key even for weapons; Update may later rewrite it
        // using charges.
        if (PlayerPrefs.HasKey(item.name + ".count"))
        {
            itemCount = PlayerPrefs.GetInt(item.name + ".count");
        }

        if (transform.FindChild("CountImage"))
            transform.FindChild("CountImage").gameObject.SetActive(true);

        if (transform.FindChild("CountLabel"))
        {
            transform.FindChild("CountLabel").gameObject.SetActive(true);
            transform.FindChild("CountLabel").GetComponent<TextMesh>().text = itemCount.ToString();
        }

        loaded = true;
    }
}
