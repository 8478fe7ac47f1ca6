/*
 * Drives the game headlessly through Host and prints what it sees. Main registers the scene
 * builders, loads the menu and runs one frame so the Start methods run, then prints the language,
 * the gold and the screen settings. Tap turns a world position into a screen point with the main
 * camera and sends a Began touch and an Ended touch in two separate frames. After Play, 3.1
 * seconds of frames and a tap on the Level1 button, a loop taps a living bandit on screen every
 * half second. The loop stops when an end window opens or after 120 seconds of level time. Finally
 * Main prints the hero's hp, the Global counts and the saved PlayerPrefs.
 */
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
		// Clears objects, scenes, PlayerPrefs, time and input, so each run starts from the same
		// state with the random seed fixed at 12345.
		Host.Reset();
		// The order of these calls gives the scene indexes sent with OnLevelWasLoaded: Menu is 0
		// and Level1 is 3. Both map names use the same builder.
		Host.AddScene("Menu", Scenes.Menu);
		Host.AddScene("Map1(first)", Scenes.Map);
		Host.AddScene("Map1", Scenes.Map);
		Host.AddScene("Level1", LevelScene.Build);

		Application.LoadLevel("Menu");
		// The first Frame runs the pending Start methods before the values below are read.
		Host.Frame();
		Console.WriteLine("Scene: " + Application.loadedLevelName);
		Console.WriteLine("Language chosen: " + PlayerPrefs.GetString("Language")
			+ " (the manager reads " + GameObject.Find("Localization").GetComponent<LocalizationManager>().currentLanguage + ")");
		Console.WriteLine("Gold shown: " + GameObject.Find("GoldDisplay/GoldText").GetComponent<TextMesh>().text);
		Console.WriteLine("Screen kept awake: " + (Screen.sleepTimeout == SleepTimeout.NeverSleep) + ", frame rate cap: " + Application.targetFrameRate);

		Console.WriteLine("Tap on Play");
		Tap(GameObject.Find("Play"));
		Console.WriteLine("Loading screen shown: " + GameObject.Find("LoadingScreen/Image").activeSelf);
		// 3.1 seconds at 1/60 second per frame: Run computes ceil(186 - 0.001) = 186 frames.
		Host.Run(3.1f);
		Console.WriteLine("Scene: " + Application.loadedLevelName);
		// One more frame lets the newly built map's Start methods run before its button label is
		// read.
		Host.Frame();
		GameObject level = GameObject.Find("Levels/Level1");
		Console.WriteLine("Level button label: " + level.transform.Find("Label").GetComponent<TextMesh>().text);

		Console.WriteLine("Tap on " + level.name + " (loads " + level.GetComponent<LoadLevel>().levelName + ")");
		Tap(level);
		Console.WriteLine("Scene: " + Application.loadedLevelName);

		Console.WriteLine("Tapping at the bandits until the level ends");
		Global global = GameObject.Find("global").GetComponent<Global>();
		Transform end = GameObject.Find("EndWindow").transform;
		// Load resets timeSinceLevelLoad to 0, so the 120-second cap counts from the start of
		// Level1. Each pass runs 0.5 seconds, which is 30 frames.
		while (!end.Find("NavigationWindow").gameObject.activeSelf && !end.Find("ConsumeWindow").gameObject.activeSelf && Time.timeSinceLevelLoad < 120)
		{
			// GetComponentsInChildren returns only active objects under SpawnControl. The break
			// means one bandit is tapped per pass.
			foreach (Enemy bandit in GameObject.Find("SpawnControl").GetComponentsInChildren<Enemy>())
				if (!bandit.IsDead && Camera.main.WorldToScreenPoint(bandit.transform.position).x < Screen.width)
				{
					Tap(bandit.gameObject);
					break;
				}
			Host.Run(0.5f);
		}
		// Runs 300 more frames before the results are read.
		Host.Run(5);
		Console.WriteLine("Hero hp: " + GameObject.Find("Hero").GetComponent<Hero>().hp);
		Console.WriteLine("Shots: " + global.shotsCount + ", hits: " + global.succsessShotsCount + ", kills: " + global.kills
			+ ", gold earned: " + global.goldEarned);
		Console.WriteLine("Result: " + GameObject.Find("EndWindow/NavigationWindow/ds/ResultLabel").GetComponent<TextMesh>().text);
		Console.WriteLine("Stars: " + PlayerPrefs.GetInt("Level1.stars"));
		Console.WriteLine("Saved: gold=" + PlayerPrefs.GetFloat("gold") + ", Level1.stars=" + PlayerPrefs.GetInt("Level1.stars")
			+ ", Level1.score=" + PlayerPrefs.GetFloat("Level1.score") + ", Level2.locked=" + PlayerPrefs.GetInt("Level2.locked")
			+ ", Section[1].progress=" + PlayerPrefs.GetString("Section[1].progress") + ", SurvivalSeries=" + PlayerPrefs.GetInt("SurvivalSeries")
			+ ", Bandit.killed=" + PlayerPrefs.GetInt("Bandit.killed") + ", Section1.lastLevelPlayed=" + PlayerPrefs.GetString("Section1.lastLevelPlayed"));
		Console.WriteLine("Script errors: " + Host.errors.Count);
	}

	static void Tap(GameObject target)
	{
		// WorldToScreenPoint gives a Vector3, and assigning it to a Vector2 drops z.
		Vector2 point = Camera.main.WorldToScreenPoint(target.transform.position);
		Host.Touch(TouchPhase.Began, point);
		// Host.Frame clears input at its end, so Began is seen in exactly one frame and Ended in
		// the next.
		Host.Frame();
		Host.Touch(TouchPhase.Ended, point);
		Host.Frame();
	}
}
