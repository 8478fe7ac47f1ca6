using UnityEngine;

/// <summary>
/// Keeps its TextMesh showing the stored gold; NavigationWindow removes it at the level's end.
/// </summary>
public class GoldDisplay : MonoBehaviour {
	private TextMesh textMesh;

	void Start () {
		textMesh = GetComponent<TextMesh>();
	}

	void Update () {
		if (textMesh) {
			textMesh.text = PlayerPrefs.GetFloat("gold").ToString();
		}
	}
}
