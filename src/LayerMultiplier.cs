/*
 * Orders the sprites under this object's children by height: children are ranked from highest to
 * lowest y, and each rank adds 20 to the sortingOrder of that child's SpriteRenderers, so lower
 * children draw in front. Ranking runs at start and again whenever the child count changes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


class MyComparer : IComparer<Transform> 
{
    public int Compare(Transform x, Transform y) 
	{
        return Convert.ToInt32(y.position.y - x.position.y);
    }
}
	
public class LayerMultiplier : MonoBehaviour 
{
	private int childCount;
	private Dictionary<Transform, int> offsets = new Dictionary<Transform, int>();

	void Start()
	{
		SortLayers();
		childCount = transform.childCount;
	}

	void Update()
	{
		if(childCount != transform.childCount)
		{
			SortLayers();
			childCount = transform.childCount;
		}
	}

	private void Sort(Transform[] array)
	{
		for(int write = 0; write < array.Length - 1; write++) 
		{
			for(int sort = 0; sort < array.Length - write - 1; sort++) 
			{
				// Strict less-than sorts by descending y and leaves children with equal y in their
				// current order.
				if(array[sort].position.y < array[sort + 1].position.y) 
				{
					// swap
					Transform temp = array[sort];
					array[sort] = array[sort + 1];
					array[sort + 1] = temp;
				}
			}
		}
	}

	public void SortLayers()
	{
		Transform[] children = new Transform[transform.childCount];
		for(int i = 0; i < transform.childCount; i++)
			children[i] = transform.GetChild(i);

		Transform hero = GameObject.Find("Hero").GetComponent<Transform>();
		Sort(children);

		for(int i = 0; i < children.Length; i++)
		{
			// The offset a child got from an earlier sort is taken back before the new one is added.
			int offset;
			offsets.TryGetValue(children[i], out offset);
			foreach(SpriteRenderer s in children[i].GetComponentsInChildren<SpriteRenderer>())
			{
				// Example: a child ranked 2 last time (offset 40) and ranked 0 now gets 0 - 40, so
				// its order drops by 40.
				s.sortingOrder += 20 * i - offset;
				if(children[i].transform.position.y < hero.position.y)
					s.sortingLayerName = "FrontEnemies";
				else
					s.sortingLayerName = "Enemies";
			}
			offsets[children[i]] = 20 * i;
		}
	}
}
