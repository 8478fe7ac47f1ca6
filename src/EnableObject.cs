/*
 * An Activatable whose Activate switches obj on.
 */
using UnityEngine;

public class EnableObject : Activatable {

	public GameObject obj;

	public override void Activate () {
		obj.SetActive(true);
	}
}
