/*
 * Grants a configured number of an item by adding to its saved count in PlayerPrefs, optionally on
 * start, and can show a localized tooltip. The static Add helpers do the same for any item
 * transform, and can cap the total at the item's limit.
 */
using UnityEngine;

public class InGameAdd : Activatable
{
    public Item prototype;
    public int count;

    private Global global;

    public bool activateOnStart = false;
    public bool showMessages = true;

    void Start()
    {
        // When a Button is present, start-up activation goes through its Press instead of calling
        // Activate directly.
        if (activateOnStart)
        {
            if (GetComponent<Button>())
            {
                GetComponent<Button>().Press();
            }
            else
            {
                Activate();
            }
        }
    }

    public override void Activate()
    {
        if (GameObject.Find("global"))
        {
            global = GameObject.Find("global").GetComponent<Global>();
        }

        // Picks the key suffix: weapons store charges and other items store counts, each with a
        // temp variant when the global object asks for temp items. For example, a weapon named Bow
        // with temp items on uses Bow.tempCharges.
        string countSuffix = ".count";
        if (global && global.useTempItems)
        {
            countSuffix = ".tempCount";
        }
        if (prototype is Weapon)
        {
            countSuffix = ".charges";
            if (global && global.useTempItems)
            {
                countSuffix = ".tempCharges";
            }
        }

        string itemKey = prototype.transform.name + countSuffix;

        int currentCount = 0;

        if (PlayerPrefs.HasKey(itemKey))
        {
            currentCount = PlayerPrefs.GetInt(itemKey);
        }

        // A missing key counts as zero, so the first grant of 5 stores 5.
        PlayerPrefs.SetInt(itemKey, count + currentCount);

        if (showMessages)
        {
            // A tooltip appears only if a tooltip object exists; without a localization object, a
            // fixed fallback text is shown.
            GameObject toolTipProcessor = GameObject.FindGameObjectWithTag("ToolTipProcessor");
            if (toolTipProcessor)
            {
                GameObject localizationObj = GameObject.Find("Localization");
                if (localizationObj)
                {
                   
                    string itemName = localizationObj.GetComponent<LocalizationManager>().Text( "Items",prototype.name);
                    toolTipProcessor.GetComponent<TooltipProcessor>().ShowMessage("добавлено " + count.ToString() + " шт.", itemName, prototype.image);
                }
                else
                {
                    toolTipProcessor.GetComponent<TooltipProcessor>().ShowMessage("открыт предмет");
                }
            }
        }
    }

    public static void Add(Transform itemObj, int count)
    {
        Add(itemObj, count, false);
    }

    /// <summary>
    /// This static variant ignores the temp-item setting and builds the key from the passed
    /// transform's name; transforms without an Item component are skipped.
    /// </summary>
    public static void Add(Transform itemObj, int count, bool checkLimit)
    {
        Item prototype = itemObj.GetComponent<Item>();
        if (prototype == null)
        {
            return;
        }

        string countSuffix = ".count";
        if (prototype is Weapon)
        {
            countSuffix = ".charges";
        }

        string itemKey = itemObj.name + countSuffix;

        int currentCount = 0;

        if (PlayerPrefs.HasKey(itemKey))
        {
            currentCount = PlayerPrefs.GetInt(itemKey);
        }

        int total = currentCount + count;

        // The cap applies only when requested and the limit is positive. For example, stored 8,
        // add 5 and limit 10 gives 10; a limit of 0 means no cap.
        if (checkLimit && total > prototype.countLimit && prototype.countLimit>0)
        {
            total = prototype.countLimit;
        }

        PlayerPrefs.SetInt(itemKey, total);
    }

    /// <summary>
    /// Adjusts how many items the next activation grants.
    /// </summary>
    void OnValueUpdate(int value)
    {
        count += value;
    }
}
