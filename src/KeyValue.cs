/*
 * Serializable pair that holds a string value under a Key.
 */
using UnityEngine;

[System.Serializable]
public class KeyValue { 
	public Key key;
	public string value;
}
