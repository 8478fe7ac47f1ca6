/*
 * Builds the menu and map scenes in code. Each starts with the shared Camera helper and gets its
 * own Localization and TouchHandler objects, and "using static LevelScene" lets them call Child
 * directly. Menu adds the PlayerPrefs setup, an application init whose frame-rate component gets
 * the value 60, a gold display, a Play button and a hidden loading image. Map places three level
 * buttons 4 units apart, and each button's LoadLevel names the scene of the same name.
 */
using UnityEngine;
using static LevelScene;

/// <summary>
/// The menu and map scenes as the game's scene files hold them, built from the project's own components.
/// </summary>
public static class Scenes
{
	public static void Menu()
	{
		Camera();
		new GameObject("PlayerPrefs").AddComponent<PlayerPrefsSetup>();
		new GameObject("Localization").AddComponent<LocalizationManager>();
		new GameObject("TouchHandler").AddComponent<TouchHandler>();
		GameObject init = new GameObject("ApplicationInit");
		init.AddComponent<ApplicationInit>();
		init.AddComponent<SetApplicationTargetFPS>().value = 60;

		GameObject gold = new GameObject("GoldDisplay");
		gold.transform.position = new Vector3(-7, 4, 0);
		// With the default x and y, GoldText sits at local (0, 0), which is world (-7, 4).
		GameObject goldText = Child(gold, "GoldText");
		goldText.AddComponent<TextMesh>();
		goldText.AddComponent<GoldDisplay>();

		GameObject play = new GameObject("Play");
		play.AddComponent<BoxCollider2D>().size = new Vector2(3, 1.5f);
		play.AddComponent<Button>();
		play.AddComponent<CheckIntro>();

		GameObject loading = new GameObject("LoadingScreen");
		// The image starts inactive; Program prints its activeSelf after tapping Play.
		Child(loading, "Image").SetActive(false);
	}

	public static void Map()
	{
		Camera();
		new GameObject("Localization").AddComponent<LocalizationManager>();
		new GameObject("TouchHandler").AddComponent<TouchHandler>();

		GameObject levels = new GameObject("Levels");
		for (int i = 1; i <= 3; i++)
		{
			GameObject link = Child(levels, "Level" + i);
			// For i = 1, 2, 3 this gives x = -4, 0 and 4.
			link.transform.position = new Vector3(-4 + 4 * (i - 1), 0, 0);
			link.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
			link.AddComponent<Button>();
			link.AddComponent<LoadLevel>().levelName = "Level" + i;
			GameObject label = Child(link, "Label");
			label.AddComponent<TextMesh>();
			Localization text = label.AddComponent<Localization>();
			text.group = "GameMenu";
			text.id = "level";
		}
	}

	// The main camera: orthographic, 5 units up and down from the middle.
	public static Camera Camera()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		Camera view = camera.AddComponent<Camera>();
		view.orthographicSize = 5;
		return view;
	}
}
