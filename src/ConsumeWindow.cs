using UnityEngine;

/// <summary>
/// The window that offers a stored item (an energy container, or a restore potion for the dead Hero); the game is
/// paused while it is open.
/// </summary>
public class ConsumeWindow : MonoBehaviour, IToggle {

	public bool paused;
	public Consumable item;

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

	/// <summary>
	/// Sent by the window's use button: spends one stored item and consumes it, then closes the window.
	/// </summary>
	public void Use () {
		string key = item.transform.name + ".count";
		if (PlayerPrefs.GetInt(key) > 0) {
			PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) - 1);
			item.Consume();
		}
		Deactivate();
	}

	void OnPause () {
		paused = true;
	}

	void OnResume () {
		paused = false;
	}
}
