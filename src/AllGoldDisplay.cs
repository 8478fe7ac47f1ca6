/*
 * Each frame writes the saved "gold" PlayerPrefs value, or 0 when unset, into this object's
 * TextMesh.
 */
using UnityEngine;

public class AllGoldDisplay : MonoBehaviour {
	private TextMesh textMesh;
	
	void Start () {
		textMesh = GetComponent<TextMesh>();
	}
	
	void Update () {
		if(textMesh)
		{
			float deposit;
			if(PlayerPrefs.HasKey("gold")) {
				deposit = PlayerPrefs.GetFloat("gold");
			} else {
				deposit = 0;
			}
			
			textMesh.text = deposit.ToString();
		}
	}
}
