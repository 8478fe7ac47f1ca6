/*
 * An ItemState that also carries a single float value.
 */
using UnityEngine;

public class ItemStateWithValue : ItemState {
	public float value;
}
