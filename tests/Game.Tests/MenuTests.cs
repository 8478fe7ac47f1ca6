/*
 * Checks menu components with touches placed by world position, direct Button presses, scenes
 * registered with Host.AddScene, and PlayerPrefs written by the first-run setup. Touch tests call
 * Host.Frame after every phase so the Button sees Began, Moved and Ended in order, and scene tests
 * read Application.loadedLevelName after a frame or a timed run. Prefs are checked without
 * Host.Reset between steps, so a first run and a later run happen within one test.
 */
using UnityEngine;
using Xunit;
using static Scene;

/// <summary>
/// The menu's jobs: taps on Buttons, loading scenes, the first run's presets and the language.
/// </summary>
public class MenuTests
{
	static GameObject ButtonWith(GameObject target, float width)
	{
		// The collider is width x 1 at the origin, and EnableObject turns target on, so
		// target.activeSelf shows whether the press happened.
		GameObject button = new GameObject("Button");
		button.AddComponent<BoxCollider2D>().size = new Vector2(width, 1);
		button.AddComponent<Button>();
		button.AddComponent<EnableObject>().obj = target;
		return button;
	}

	static Vector2 Screen(float x, float y)
	{
		// Touches are given in world units and converted to screen pixels through the main camera.
		return UnityEngine.Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
	}

	static void Touch(TouchPhase phase, Vector2 point)
	{
		Host.Touch(phase, point);
		Host.Frame();
	}

	[Fact]
	public void ATapPressesTheButtonUnderItAndRunsItsActivatables()
	{
		Host.Reset();
		TouchCamera();
		GameObject target = new GameObject("Target");
		target.SetActive(false);
		ButtonWith(target, 1);
		Host.Frame();

		Touch(TouchPhase.Began, Screen(0, 0));
		// Nothing happens on Began; the press comes on release.
		Assert.False(target.activeSelf);
		Touch(TouchPhase.Ended, Screen(0, 0));

		Assert.True(target.activeSelf);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ADragIsRejectedOnlyWithCheckDistanceAndAReleaseOffTheButtonPressesNothing()
	{
		Host.Reset();
		TouchCamera();
		GameObject target = new GameObject("Target");
		target.SetActive(false);
		GameObject button = ButtonWith(target, 4);
		button.GetComponent<Button>().checkDistance = true;
		Host.Frame();

		// With checkDistance, a 3-unit drag that stays on the 4-unit-wide button is not a press.
		Touch(TouchPhase.Began, Screen(-1.5f, 0));
		Touch(TouchPhase.Moved, Screen(1.5f, 0));
		Touch(TouchPhase.Ended, Screen(1.5f, 0));
		Assert.False(target.activeSelf);

		Touch(TouchPhase.Began, Screen(0, 0));
		// The release at y 3 is off the 1-unit-high collider, so nothing is pressed.
		Touch(TouchPhase.Moved, Screen(0, 3));
		Touch(TouchPhase.Ended, Screen(0, 3));
		Assert.False(target.activeSelf);

		button.GetComponent<Button>().checkDistance = false;
		// The same drag with checkDistance off does press.
		Touch(TouchPhase.Began, Screen(-1.5f, 0));
		Touch(TouchPhase.Moved, Screen(1.5f, 0));
		Touch(TouchPhase.Ended, Screen(1.5f, 0));
		Assert.True(target.activeSelf);
	}

	[Fact]
	public void ALoadLevelButtonLoadsItsScene()
	{
		Host.Reset();
		// Loading runs the registered builder, so the marker proves the scene was built, and the
		// old Level2 object is gone.
		Host.AddScene("Level2", () => new GameObject("Level2 marker"));
		GameObject link = new GameObject("Level2");
		link.AddComponent<Button>();
		link.AddComponent<LoadLevel>().levelName = "Level2";

		link.GetComponent<Button>().Press();
		Host.Frame();

		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Level2 marker"));
		Assert.Null(GameObject.Find("Level2"));
	}

	[Fact]
	public void CheckIntroLoadsTheFirstRunMapOnceThenTheMap()
	{
		Host.Reset();
		Host.AddScene("Map1(first)", () => { });
		Host.AddScene("Map1", () => { });
		GameObject loading = new GameObject("LoadingScreen");
		GameObject image = new GameObject("Image");
		image.transform.SetParent(loading.transform);
		image.SetActive(false);
		GameObject play = new GameObject("Play");
		play.AddComponent<Button>();
		play.AddComponent<CheckIntro>();

		play.GetComponent<Button>().Press();
		// The image shows at once; the load waits about 3 s: nothing at 2.9 s, Map1(first) by 3.1
		// s.
		Assert.True(image.activeSelf);
		Host.Run(2.9f);
		Assert.Equal("", Application.loadedLevelName);
		Host.Run(0.2f);
		Assert.Equal("Map1(first)", Application.loadedLevelName);

		// With no Host.Reset the first run is already recorded, so Activate on a new CheckIntro
		// loads Map1.
		play = new GameObject("Play");
		play.AddComponent<CheckIntro>().Activate();
		Host.Run(3.1f);
		Assert.Equal("Map1", Application.loadedLevelName);
	}

	[Fact]
	public void TheFirstRunPicksTheSystemLanguageAndTheTextsFollowALanguageChange()
	{
		Host.Reset();
		// With no Language pref, the system language decides the first run's choice.
		Host.systemLanguage = SystemLanguage.Russian;
		new GameObject("PlayerPrefs").AddComponent<PlayerPrefsSetup>();
		LocalizationManager manager = new GameObject("Localization").AddComponent<LocalizationManager>();
		GameObject title = new GameObject("Title");
		TextMesh text = title.AddComponent<TextMesh>();
		Localization localization = title.AddComponent<Localization>();
		localization.group = "PauseMenu";
		localization.id = "win";
		Host.Frame();

		Assert.Equal("ru", PlayerPrefs.GetString("Language"));
		Assert.Equal("Победа!", text.text);

		// Changing only the pref makes the text follow on the next frame; an unknown id gives
		// null.
		PlayerPrefs.SetString("Language", "en");
		Host.Frame();
		Assert.Equal("Victory!", text.text);
		Assert.Equal("Defeat", manager.Text("PauseMenu", "fail"));
		Assert.Null(manager.Text("PauseMenu", "none"));
		Assert.Empty(Host.errors);
	}

	[Theory]
	[InlineData(SystemLanguage.English, "en")]
	public void TheSystemLanguageIsMappedToTheGamesCode(SystemLanguage system, string code)
	{
		Host.Reset();
		Host.systemLanguage = system;
		new GameObject("PlayerPrefs").AddComponent<PlayerPrefsSetup>();
		Host.Frame();
		Assert.Equal(code, PlayerPrefs.GetString("Language"));
	}

	[Fact]
	public void TheFirstRunGrantsPotionsOnceAndTheDesignersValuesOverrideOnEveryStart()
	{
		Host.Reset();
		// A Language already in the prefs is kept over the system language.
		PlayerPrefs.SetString("Language", "ru");
		GameObject prefs = new GameObject("PlayerPrefs");
		prefs.SetActive(false);
		PlayerPrefsSetup setup = prefs.AddComponent<PlayerPrefsSetup>();
		setup.keyValues = new[] {
			new KeyValue { key = Key.GoldFloat, value = "150" },
			new KeyValue { key = Key.SimpleBowLevelInt, value = "abc" } };
		prefs.SetActive(true);
		Host.Frame();

		Assert.Equal("ru", PlayerPrefs.GetString("Language"));
		Assert.Equal(5, PlayerPrefs.GetInt("RestorePotion.count"));
		Assert.Equal(0, PlayerPrefs.GetInt("RestorePotion.locked"));
		Assert.Equal(150f, PlayerPrefs.GetFloat("gold"));
		Assert.Equal(0, PlayerPrefs.GetInt("Simple bow.level"));

		// On a second Start the potion count keeps its changed 2 since it is granted once, but
		// gold goes back to the designer's 150.
		PlayerPrefs.SetInt("RestorePotion.count", 2);
		PlayerPrefs.SetFloat("gold", 10);
		setup.Start();
		Assert.Equal(2, PlayerPrefs.GetInt("RestorePotion.count"));
		Assert.Equal(150f, PlayerPrefs.GetFloat("gold"));
	}
}
