/*
 * Loads the XML strings resource, picks the language from the Language preference, and answers
 * Text lookups by XPath on group, string id and language. Start may run more than once: callers
 * run it when isStarted is false, and Text runs it again on every call while the file's meta
 * language is not Multilingual.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.XPath;

public class LocalizationManager : MonoBehaviour 
{
	public LangType currentLanguage = LangType.ru;
	private bool isLoaded = false;
	private XmlDocument root;
	private bool started = false;

	public void Start()
	{
		currentLanguage = LangType.ru;

		if(GameObject.Find("PlayerPrefs"))
		{
			PlayerPrefsSetup setup = GameObject.Find("PlayerPrefs").GetComponent<PlayerPrefsSetup>();
			// PlayerPrefsSetup is started first so that its setup has run before
			// UpdateCurrentLanguage reads the Language preference.
			if(setup.isStarted() == false)
				setup.Start();
		}
		else
		{
			currentLanguage = LangType.ru;
		}

		UpdateCurrentLanguage();

		root = new XmlDocument();
		root.XmlResolver = null;
		root.LoadXml(Resources.Load<TextAsset>("Localization/Localization").text);
		
		string bundle = root.SelectSingleNode("Settings/meta/language").InnerText;
		if(bundle != "Multilingual")
		{
			isLoaded = false;
		}
		else
		{
			isLoaded = true;
		}

		started = true;
	}
	
	void Update()
	{
		
	}
	
	public string Text(string group, string id)
	{
		try
		{
			if(!isLoaded)
			{
				Start();
			}
			// Example: group Levels, id Level3 and English give
			// Settings/group[@id='Levels']/string[@id='Level3']/text[@lang='en']; no match returns
			// null, and any exception is printed and also returns null.
			string xpathString = "Settings/group[@id='"+group+"']/string[@id='"+id+"']/text[@lang='"+currentLanguage.ToString()+"']";
			XmlNode node = root.SelectSingleNode(xpathString);
			if (node != null)
			{
				return node.InnerText;
			}
			return null;
		}
		catch (Exception e)
		{
			print(e.Message);
			return null;
		}
	}

	public bool isStarted()
	{
		return started;
	}

	public void UpdateCurrentLanguage()
	{
		if(PlayerPrefs.HasKey("Language"))
		{	
			string lang = PlayerPrefs.GetString("Language");
			// Unrecognised codes leave currentLanguage unchanged.
			switch(lang)
			{
				case "en":
					currentLanguage = LangType.en;
					break;
				case "ru":
					currentLanguage = LangType.ru;
					break;
				case "it":
					currentLanguage = LangType.it;
					break;
				case "fr":
					currentLanguage = LangType.fr;
					break;
				case "gr":
					currentLanguage = LangType.gr;
					break;
				case "sp":
					currentLanguage = LangType.sp;
					break;
				case "cn":
					currentLanguage = LangType.cn;
					break;
				case "dc":
					currentLanguage = LangType.dc;
					break;
				case "bz":
					currentLanguage = LangType.bz;
					break;
				case "ua":
					currentLanguage = LangType.ua;
					break;
			}
		}
	}

}
