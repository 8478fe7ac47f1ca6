/*
 * Builds one copy of containerPrototype per list entry, names it after the entry, loads it through
 * ListItem.LoadItem and places it with a RelativePositioning at equal steps, horizontally or
 * vertically. With removeLockedItems, fullList keeps every entry while list is cut down to
 * unlocked ones, and Update rebuilds the cards whenever the unlocked count changes. With
 * setSliderExtremums, MinPoint and MaxPoint colliders are placed from the item count and the
 * prototype's background height.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemList : MonoBehaviour {
	public Transform[] list;
	public Transform containerPrototype;
	/// <summary>
	/// Copy of the inspector list taken in Start before filtering, so locked items can be checked
	/// again later.
	/// </summary>
	private List<Transform> fullList;
	private List<Transform> currentObjs;

	public bool removeLockedItems = false;
	
	public bool setSliderExtremums = false;
	
	public float startPointX = 0f;
	public float startPointY;
	
	public float offset;

	public Orientation orientation;
	
	public float maxSliderPointYOffset;
	public float minSliderPointYOffset;
	
	public bool selectFirst = false;
	
	public void Start()
	{
		currentObjs = new List<Transform>();
		
		fullList = new List<Transform>();
		fullList.AddRange(list);
		
		if (removeLockedItems)
			list = GetUnlockedItemsList().ToArray();
		
		if (setSliderExtremums)
			SetupSliderExtremums();
		
		CreateList();
		
	}
	
	public List<Transform> GetCurrentObjs()
	{
		return currentObjs;
	}
	
	void Update()
	{
		if (removeLockedItems)
		{
			List<Transform> unlockedItems = GetUnlockedItemsList();
			
			// Compared by count only, so a rebuild happens when the number of unlocked items
			// changes.
			if (unlockedItems.Count != list.Length)
			{
				
				list = unlockedItems.ToArray();
				
				// ClearList uses Destroy, so the old cards remain until the end of the frame while
				// the new ones are created.
				ClearList();
				
				transform.position = new Vector3(0, 0, 0);
				
				if (setSliderExtremums)
					SetupSliderExtremums();
				
				CreateList();
			}
		}
	}
	
	void CreateList()
	{
		currentObjs.Clear();
		
		for (int i = 0; i < list.Length; i++)
		{
			Transform item = Instantiate(containerPrototype);
			
			item.parent = transform;
			item.name = list[i].name;
			item.GetComponent<ListItem>().LoadItem(list[i]);
			
			// Calls Start on the children's RelativePositioning directly, so they are laid out now
			// instead of waiting for Unity.
			foreach (RelativePositioning child in item.GetComponentsInChildren<RelativePositioning>())
			{
				child.Start();
			}
			RelativePositioning itemPositioning = item.gameObject.AddComponent<RelativePositioning>();
			
			// For example, vertical with startPointY 10 and offset 20 puts the third card (i = 2)
			// at y = 50, with x fixed at startPointX.
			switch (orientation)
			{
				case Orientation.Horizontal:
					itemPositioning.x = startPointX + i * offset;
					itemPositioning.y = startPointY;
					break;
					
				case Orientation.Vertical:
					itemPositioning.x = startPointX;
					itemPositioning.y = startPointY + i * offset;
					break;
					
			}
			
			itemPositioning.Start();
			
			currentObjs.Add(item);
			
			if (i == 0 && selectFirst)
				item.gameObject.SendMessage("OnSelect", SendMessageOptions.DontRequireReceiver);
				
		}
	}
	
	void ClearList()
	{
		// Only children with a ListItem are destroyed, which leaves MinPoint and MaxPoint for
		// SetupSliderExtremums to replace.
		foreach (Transform item in transform)
			if (item.GetComponent<ListItem>())
				Destroy(item.gameObject);
	}
	
	void SetupSliderExtremums()
	{
		// The old points are destroyed at once, so they no longer exist when the new points with
		// the same names are made.
		if (transform.FindChild("MinPoint"))
			DestroyImmediate(transform.FindChild("MinPoint").gameObject);
		if (transform.FindChild("MaxPoint"))
			DestroyImmediate(transform.FindChild("MaxPoint").gameObject);
		
		
		float itemPrototypeHeight = containerPrototype.FindChild("Background").GetComponent<SpriteSizing>().height;
		float itemPrototypeWidth = containerPrototype.FindChild("Background").GetComponent<SpriteSizing>().width;
		
		Transform minPoint = new GameObject("MinPoint").transform;
		minPoint.parent = transform;
		
		minPoint.gameObject.AddComponent<BoxCollider2D>();
		RelativePositioning minPointPos = minPoint.gameObject.AddComponent<RelativePositioning>();
		minPointPos.x = 50;
		// For example, 5 items, background height 15, offset 10 and both slider offsets 0 give min
		// y = 57 - 3 * 15 = 12 and max y = 10 + 5 * 15 = 85.
		minPointPos.y = 57 - (list.Length - 2) * itemPrototypeHeight - minSliderPointYOffset;
		minPointPos.width = 100;
		minPointPos.height = 1;
		minPointPos.enableRelativeSizing = true;
		minPointPos.Start();
		
		Transform maxPoint = new GameObject("MaxPoint").transform;
		maxPoint.parent = transform;
		
		maxPoint.gameObject.AddComponent<BoxCollider2D>();
		RelativePositioning maxPointPos = maxPoint.gameObject.AddComponent<RelativePositioning>();
		maxPointPos.x = 50;
		maxPointPos.y = offset + list.Length * itemPrototypeHeight - maxSliderPointYOffset;
		maxPointPos.width = 100;
		maxPointPos.height = 1;
		maxPointPos.enableRelativeSizing = true;
		maxPointPos.Start();
	}
	
	List<Transform> GetUnlockedItemsList()
	{
		
		List<Transform> unlockedItems = new List<Transform>();
		unlockedItems.AddRange(fullList);
		
		for (int i = 0; i < fullList.Count; i++)
		{
			// A missing key means locked. "Simple bow" is always kept, and 0 is saved under its
			// key.
			int locked = 1;
			
			if (PlayerPrefs.HasKey(fullList[i].name + ".locked"))
				locked = PlayerPrefs.GetInt(fullList[i].name + ".locked");
			if (fullList[i].name == "Simple bow")
			{
				PlayerPrefs.SetInt(fullList[i].name + ".locked", 0);
				locked = 0;
			}
			
			if (locked == 1)
				unlockedItems.Remove(fullList[i]);
		}
		
		return unlockedItems;
	}
	
}
