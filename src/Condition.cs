/*
 * Serializable struct wrapping an array of condition strings, null by default.
 */
using UnityEngine;

[System.Serializable]
public struct Condition
{
	public string[] conditionComponents;
}
