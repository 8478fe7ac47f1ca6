/*
 * Fills this object's TextMesh with the string for group and id from the LocalizationManager, and
 * refreshes it when the saved Language preference changes.
 */
using UnityEngine;

public class Localization : MonoBehaviour 
{
	public string group;
	public string id;

	private string currLang;
	private LocalizationManager manager;
	private TextMesh text;

	void Start()
	{
		text = GetComponent<TextMesh>();
		manager = GameObject.Find("Localization").GetComponent<LocalizationManager>();
		UpdateText();

	}

	void Update()
	{
		if(PlayerPrefs.HasKey("Language"))
		{
			string lang = PlayerPrefs.GetString("Language");
			if(currLang != lang)
			{
				manager.UpdateCurrentLanguage();
				UpdateText();
			}
		}
	}

	private void UpdateText()
	{
		if(!manager.isStarted())
			manager.Start();
		
		if(text && manager)
		{
			string str = manager.Text(group, id);
			// When no entry is found, the existing text stays in place rather than being blanked.
			if(str != null)
				text.text = str;
		}
		currLang = PlayerPrefs.GetString("Language");
	}

}
