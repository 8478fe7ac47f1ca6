using UnityEngine;

/// <summary>
/// The window that offers a stored energy container; the game is paused while it is open.
/// </summary>
public class ConsumeWindow : MonoBehaviour, IToggle {

	public bool paused;

	public void Activate () {
		if (GetComponent<PauseObjects>()) {
			GetComponent<PauseObjects>().Pause();
		}
	}

	public void Deactivate () {
		if (GetComponent<PauseObjects>()) {
			GetComponent<PauseObjects>().UnPause();
		}
		gameObject.SetActive(false);
	}

	public void CloseWindow () {
		Deactivate();
	}

	void OnPause () {
		paused = true;
	}

	void OnResume () {
		paused = false;
	}
}
