/*
 * Activating it opens the consume window when the energy container item has stock saved in
 * PlayerPrefs, and otherwise triggers the linked buy button. Start looks up the consume window
 * under ConsumeWindowContainer if none was assigned.
 */
using UnityEngine;

public class PlusEnergy : Activatable {

	public Item energyContainerItem;
    public GameObject consumeWindow;
    public BuyInAppItem buyButton;

	// Use this for initialization
	void Start () {
        if (!consumeWindow)
        {
            GameObject container = GameObject.Find("ConsumeWindowContainer");
            if (container)
            {
                Transform trans = container.transform.FindChild("ConsumeWindow");
                if (trans)
                {
                    consumeWindow = trans.gameObject;
                }
            }
        }
	}

    public override void Activate()
    {
        int count = 0;
        // Stock is read from the "<item name>.count" key; a missing key counts as zero and leads
        // to the buy path.
        if (PlayerPrefs.HasKey(energyContainerItem.transform.name + ".count"))
        {
            count = PlayerPrefs.GetInt(energyContainerItem.transform.name + ".count");
            
        }

        if (count > 0)
        {
            ShowConsumeWindow();
        }
        else
        {
           
            ShowBuyWindow();
        }
    }

    /// <summary>
    /// Any completed purchase opens the consume window; the id is not checked.
    /// </summary>
    private void OnPurchaseCompleted(string id)
    {
        ShowConsumeWindow();
    }

    private void ShowBuyWindow()
    {        
        buyButton.Activate();
    }

    private void ShowConsumeWindow()
    {
        if (consumeWindow)
        {
            consumeWindow.SetActive(true);
            consumeWindow.GetComponent<IToggle>().Activate();
        }        
    }
	

}
