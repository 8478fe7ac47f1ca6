using UnityEngine;

/// <summary>
/// Plays one-shot sound effects through the AudioSource on its object; silent while the "Sound"
/// setting is off, where a missing key counts as on.
/// </summary>
public class GameSound : MonoBehaviour {

	public static GameSound Instance;

	private AudioSource audioSource;

	void Awake () {
		Instance = this;
		audioSource = GetComponent<AudioSource>();
		if (!audioSource) {
			audioSource = gameObject.AddComponent<AudioSource>();
		}
	}

	public void Play (AudioClip clip) {
		if (!PlayerPrefs.HasKey("Sound") || PlayerPrefs.GetInt("Sound") == 1) {
			audioSource.PlayOneShot(clip);
		}
	}
}
