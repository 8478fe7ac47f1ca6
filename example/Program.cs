using System;
using UnityEngine;

/// <summary>
/// The start: does the host's part. It registers the scenes, loads the menu, taps Play as a player would and runs the
/// frames, then taps a level button on the map, printing what happens.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Host.Reset();
		Host.AddScene("Menu", Scenes.Menu);
		Host.AddScene("Map1(first)", Scenes.Map);
		Host.AddScene("Map1", Scenes.Map);

		Application.LoadLevel("Menu");
		Host.Frame();
		Console.WriteLine("Scene: " + Application.loadedLevelName);
		Console.WriteLine("Language chosen: " + PlayerPrefs.GetString("Language")
			+ " (the manager reads " + GameObject.Find("Localization").GetComponent<LocalizationManager>().currentLanguage + ")");
		Console.WriteLine("Gold shown: " + GameObject.Find("GoldDisplay/GoldText").GetComponent<TextMesh>().text);

		Console.WriteLine("Tap on Play");
		Tap(GameObject.Find("Play"));
		Console.WriteLine("Loading screen shown: " + GameObject.Find("LoadingScreen/Image").activeSelf);
		Host.Run(3.1f);
		Console.WriteLine("Scene: " + Application.loadedLevelName);
		Host.Frame();
		GameObject level = GameObject.Find("Levels/Level1");
		Console.WriteLine("Level button label: " + level.transform.Find("Label").GetComponent<TextMesh>().text);

		Console.WriteLine("Tap on " + level.name + " (loads " + level.GetComponent<LoadLevel>().levelName + ")");
		Tap(level);
		Console.WriteLine("Scene: " + Application.loadedLevelName);
		Console.WriteLine("Script errors: " + Host.errors.Count);
	}

	static void Tap(GameObject target)
	{
		Vector2 point = Camera.main.WorldToScreenPoint(target.transform.position);
		Host.Touch(TouchPhase.Began, point);
		Host.Frame();
		Host.Touch(TouchPhase.Ended, point);
		Host.Frame();
	}
}
