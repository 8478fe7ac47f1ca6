/*
 * Shows the loaded scene's name, translated from the Levels group, in this object's TextMesh, and
 * reloads it whenever the saved Language preference differs from the last one seen.
 */
using UnityEngine;

public class LevelLocalization : MonoBehaviour 
{
	private string currentLang;

	void Start()
	{
	
	}
	
	void Update()
	{
		if(PlayerPrefs.HasKey("Language"))
		{
			string lang = PlayerPrefs.GetString("Language");
			if(currentLang != lang)
			{
				currentLang = lang;
				LoadText();
			}
		}
	}

	private void LoadText()
	{
		if(GameObject.Find("Localization"))
		{
			LocalizationManager man = GameObject.Find("Localization").GetComponent<LocalizationManager>();
			man.UpdateCurrentLanguage();

			TextMesh level = GetComponent<TextMesh>();
			level.text = man.Text("Levels", Application.loadedLevelName);

		}
	}

}
