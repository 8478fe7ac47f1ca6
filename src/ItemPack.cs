/*
 * Lists a pack's contents as item objects with counts, which ItemDisplay shows.
 */
using UnityEngine;

[System.Serializable]
public class PackItem
{
	public Transform obj;
	public int count;
	 
}
public class ItemPack : MonoBehaviour {
	
	public PackItem[] pack;

}
