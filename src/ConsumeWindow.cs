using UnityEngine;

/// <summary>
/// The window that offers a stored energy container.
/// </summary>
public class ConsumeWindow : MonoBehaviour, IToggle {

	public bool paused;

	public void Activate () {
	}

	public void Deactivate () {
	}

	public void CloseWindow () {
	}
}
