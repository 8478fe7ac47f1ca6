/*
 * Applies one sorting layer and order to every Renderer that GetComponentsInChildren returns at
 * Start.
 */
using UnityEngine;

public class SetChildrenLayers : MonoBehaviour 
{
	public string layerName;
	public int layerOrder;

	void Start () 
	{
		foreach(var item in GetComponentsInChildren<Renderer>())
		{
			item.sortingLayerName = layerName;
			item.sortingOrder = layerOrder;
		}
	}
}
