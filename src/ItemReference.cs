/*
 * Keeps a saved quantity for the object assigned to item and shows it on label each frame, using
 * the PlayerPrefs key chosen by UpdateKeyName. Setting item picks the key and sends
 * OnUpdateItemRef, or OnUpdateItemReference when cleared. When the quantity falls to zero, the
 * collider can be disabled, and a second later the parent gets OnRefresh and this object gets
 * OnItemRefChanged.
 */
using UnityEngine;

public class ItemReference : MonoBehaviour {
	public bool disableIfEmpty = false;
	
	public TextMesh label;
	
	private Transform _item;
	public Transform item
	{
		get
		{
			return _item;
		}
		set
		{
			_item = value;
			
			UpdateKeyName(_item);
			
			// Exceptions thrown by receivers of these messages are printed instead of leaving the
			// setter.
			try
			{
				if (value)
					gameObject.SendMessage("OnUpdateItemRef", _item, SendMessageOptions.DontRequireReceiver);
				else
					gameObject.SendMessage("OnUpdateItemReference", SendMessageOptions.DontRequireReceiver);
			}
			catch (System.Exception ex)
			{
				print(ex.Message);
			}
		}
	}
	
	private int count = 0;
	private string keyName;
	
	/// <summary>
	/// Found in Start, so an item assigned before Start gets the non-temp key.
	/// </summary>
	private Global global;
	
	private bool disabled = false;
	
	private int prevCount;
	
	// Use this for initialization
	public void Start()
	{	
		if (GameObject.Find("global"))
			global = GameObject.Find("global").GetComponent<Global>();
		
		if (label && !label.gameObject.activeInHierarchy) label.gameObject.SetActive(true);
		
	}
	
	// Update is called once per frame
	void Update()
	{
		if (label && _item)
		{
			// A missing key is created as 0. A stored -1 is shown as ∞.
			if (!PlayerPrefs.HasKey(keyName))
				PlayerPrefs.SetInt(keyName, 0);
			count = PlayerPrefs.GetInt(keyName);
			
			if (count == -1)
				label.text = "∞";
			else
				label.text = count.ToString();
		}
		
		// Acts only on the frame the count becomes 0, checked against prevCount. Any other frame
		// re-enables the collider when disableIfEmpty is set.
		if (count == 0 && prevCount != count)
		{
			
			if (disableIfEmpty && GetComponent<BoxCollider2D>().enabled)
			{
				GetComponent<BoxCollider2D>().enabled = false;
			}
			
			if (transform.parent)
				Invoke("SendRefreshMsg", 1);
		}
		else if (disableIfEmpty && !GetComponent<BoxCollider2D>().enabled)
		{
			GetComponent<BoxCollider2D>().enabled = true;
		}
		prevCount = count;
		
	}
	
	void SendRefreshMsg()
	{
		transform.parent.SendMessage("OnRefresh", SendMessageOptions.DontRequireReceiver);
		transform.SendMessage("OnItemRefChanged", SendMessageOptions.DontRequireReceiver);
	}
	
	void UpdateKeyName(Transform item)
	{
		
		if (item)
		{
			if (item.GetComponent<SocketWeapon>())
			{
				keyName = item.name + ".charges";
				
				if (global && global.useTempItems)
					keyName = item.name + ".tempCharges";
			}
			else
			{
				keyName = item.name + ".count";
				
				if (global && global.useTempItems)
				{
					keyName = item.name + ".tempCount";
				
					// The temp count is reset to 0 on every assignment of a non-socket item.
					PlayerPrefs.SetInt(keyName, 0);
				}
			}
		}
	}
}
