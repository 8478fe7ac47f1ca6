/*
 * Deactivates or reactivates every object in the list on request.
 */
using UnityEngine;

public class DisableObjects : MonoBehaviour {
	public GameObject[] objs;

	public void Disable() {
		foreach (GameObject obj in objs) {
			obj.SetActive(false);
		}
	}

	public void Enable() {
		foreach (GameObject obj in objs) {
			obj.SetActive(true);
		}
	}
}
