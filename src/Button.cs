using UnityEngine;

/// <summary>
/// Tap target: Press runs every Activatable on its object.
/// </summary>
public class Button : MonoBehaviour {

	public bool checkDistance;

	public void Press() {
		foreach (Activatable act in GetComponents<Activatable>()) {
			act.Activate();
		}
	}
}
