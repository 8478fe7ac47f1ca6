/*
 * Shows the armor's remaining hp fraction through the PartTransparency on the same object. Start
 * hides the object when the stored count is 0; otherwise it binds to the Armor on "Hero", and
 * Update copies that Armor's fraction every frame. Once that Armor is gone, Update hides the bar.
 * With no Armor found, the bar can show the saved fraction once, then drops this component.
 */
using UnityEngine;

public class ArmorBar : MonoBehaviour
{
    private PartTransparency partTransparency;
	private float currPercents;
    private string keyPath;
    private Armor instance;
    public bool disableWhenNoInstance = true;

    void Start()
    {
        keyPath = "Armor";

        partTransparency = GetComponent<PartTransparency>();

        int count = 0;
        if (PlayerPrefs.HasKey(keyPath + ".count"))
        {
            count = PlayerPrefs.GetInt(keyPath + ".count");
        }

        if (count == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            GameObject heroObj = GameObject.Find("Hero");
            if (heroObj)
            {
                instance = heroObj.GetComponent<Armor>();
            }

            if (!instance)
            {
                if (disableWhenNoInstance == false)
                {
                    // Without a saved fraction the bar shows full.
                    float state = 1;
                    if (PlayerPrefs.HasKey(keyPath + ".state"))
                    {
                        state = PlayerPrefs.GetFloat(keyPath + ".state");
                    }
                    partTransparency.percent = state;
                }
                Destroy(this);
            }
        }

    }

    void Update()
    {
        // Unity's bool conversion is false for a destroyed Armor, so the bar hides after
        // DestroySelf runs.
        if (instance)
        {
            partTransparency.percent = instance.GetState();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
