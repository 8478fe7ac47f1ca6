/*
 * Builds the map scene Section1 and other screens from Scene.Child objects, loads them with
 * Host.AddScene and Application.LoadLevel, and checks camera positions, texts, PlayerPrefs, opened
 * URLs and the loaded level name. PlayerPrefs written before a load decide what the map shows, and
 * several tests call Host.Reset between steps to clear them. Escape presses, touches along screen
 * height 360 and Host.Run drive the back-key stack, the map slider and timed checks.
 */
using System.Collections.Generic;
using Common.Platform;
using UnityEngine;
using Xunit;
using static Scene;

/// <summary>
/// The map and navigation, the back key, the menu buttons' actions, the internet check and the debug overlays.
/// </summary>
public class NavigationTests
{
	// The map scene "Section1": links Level1..3 at x -4, 3 and 9, each with its score board and completed mark.
	static void Map()
	{
		Camera camera = Scenes.Camera();
		// MinPoint -2 and MaxPoint 6 bound the camera; the links at -4 and 9 lie outside them on
		// each side.
		Child(null, "MinPoint", -2);
		Child(null, "MaxPoint", 6);
		GameObject levels = Child(null, "Levels");
		float[] xs = { -4, 3, 9 };
		for (int i = 1; i <= 3; i++)
		{
			GameObject link = Child(levels, "Level" + i, xs[i - 1]);
			link.AddComponent<Button>();
			link.AddComponent<LoadLevel>().levelName = "Section1Level" + i;
			GameObject score = Child(link, "ScoreBoard");
			Child(score, "Label").AddComponent<TextMesh>();
			score.AddComponent<ScoreBoard>();
			Child(link, "Done").AddComponent<SpriteRenderer>().gameObject.AddComponent<VisibleWhenLevelCompleted>();
		}
		ShowLastPlayedLevel last = Child(null, "ShowLastPlayedLevel").AddComponent<ShowLastPlayedLevel>();
		last.camera = camera;
		last.levelsList = levels;
		ShowLastUnlockedLevel unlocked = Child(null, "ShowLastUnlockedLevel").AddComponent<ShowLastUnlockedLevel>();
		unlocked.camera = camera;
		unlocked.levelsList = levels;
		unlocked.sectionName = "1";
	}

	static float MapCameraX(string lastPlayed)
	{
		// A null name leaves the pref unset; the 0.05 s run lets the loaded scene start before the
		// camera is read.
		if (lastPlayed != null)
			PlayerPrefs.SetString("Section1.lastLevelPlayed", lastPlayed);
		Host.AddScene("Section1", Map);
		Application.LoadLevel("Section1");
		Host.Run(0.05f);
		return Camera.main.transform.position.x;
	}

	[Fact]
	public void TheMapCentresOnTheLastPlayedLevelAndShowsItsScoreAndWhetherItIsCompleted()
	{
		Host.Reset();
		PlayerPrefs.SetFloat("Section1Level2.score", 87.9f);
		PlayerPrefs.SetInt("Section1Level2.stars", 2);

		// Level2 at x 3 is within the bounds; its score 87.9 shows as "87%", the fraction dropped.
		Assert.Equal(3, MapCameraX("Section1Level2"));
		Assert.Equal("87%", GameObject.Find("Levels/Level2/ScoreBoard/Label").GetComponent<TextMesh>().text);
		// Level1 has no score, so its ScoreBoard is removed, and with no stars its Done mark stays
		// at alpha 0.
		Assert.Null(GameObject.Find("Levels/Level1/ScoreBoard"));
		Assert.Equal(1, GameObject.Find("Levels/Level2/Done").GetComponent<SpriteRenderer>().color.a);
		Assert.Equal(0, GameObject.Find("Levels/Level1/Done").GetComponent<SpriteRenderer>().color.a);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheMapCameraIsKeptBetweenMinPointAndMaxPointAndFollowsTheLastUnlockedLevel()
	{
		Host.Reset();
		// Level3 at 9 is cut to MaxPoint 6, Level1 at -4 to MinPoint -2, and no pref gives -2.
		Assert.Equal(6, MapCameraX("Section1Level3"));
		Host.Reset();
		Assert.Equal(-2, MapCameraX("Section1Level1"));
		Host.Reset();
		Assert.Equal(-2, MapCameraX(null));
		Host.Reset();
		// With progress "Level3" for section "1", ShowLastUnlockedLevel puts the camera on
		// Level3's x 9, which MaxPoint does not cut here.
		PlayerPrefs.SetString("Section[1].progress", "Level3");
		Assert.Equal(9, MapCameraX(null));
	}

	static Animator SectionFinish()
	{
		// Each call builds a new banner and handler and runs a frame, while PlayerPrefs carry over
		// between calls.
		GameObject banner = Child(null, "Banner");
		Animator animator = banner.AddComponent<Animator>();
		SectionFinishAnimationHandler handler = Child(null, "SectionFinish").AddComponent<SectionFinishAnimationHandler>();
		handler.objs = new[] { banner.transform };
		handler.sectionName = "Section1";
		handler.sceneName = "Section2Level1";
		handler.clearOnSceneComplete = true;
		Host.Frame();
		return animator;
	}

	[Fact]
	public void ASectionsFinishAnimationPlaysOnceAfterItIsCompletedThenLoopsUntilTheNextSectionIsPlayed()
	{
		Host.Reset();
		Assert.False(SectionFinish().gameObject.activeSelf);

		PlayerPrefs.SetInt("Section1.completed", 1);
		// The first build after completion plays FirstAnimation; the next build plays Loop
		// instead.
		Animator first = SectionFinish();
		Assert.True(first.gameObject.activeSelf);
		Assert.True(first.GetBool("FirstAnimation"));

		Animator again = SectionFinish();
		Assert.True(again.GetBool("Loop"));
		Assert.False(again.GetBool("FirstAnimation"));

		// Stars on the handler's sceneName, Section2Level1, count as the next section played, and
		// the banner stays hidden.
		PlayerPrefs.SetInt("Section2Level1.stars", 1);
		Assert.False(SectionFinish().gameObject.activeSelf);
	}

	static void Escape()
	{
		// The key is sent in the state the back action responds to; the comment further down notes
		// a held key acts only when let go.
		Host.Key(KeyCode.Escape, false, true);
		Host.Frame();
	}

	[Fact]
	public void EscapeClosesTheTopWindowOfTheStackThenPressesTheScreensBackButton()
	{
		Host.Reset();
		Host.AddScene("Map", () => { });
		Child(null, "BackButtonController").AddComponent<BackButtonController>();
		GameObject toMap = Child(null, "ToMap");
		toMap.AddComponent<Button>();
		toMap.AddComponent<LoadLevel>().levelName = "Map";
		toMap.AddComponent<BackButtonElement>().firstElement = true;
		System.Func<string, GameObject> window = name =>
		{
			GameObject w = Child(null, name);
			w.SetActive(false);
			w.AddComponent<BackButtonElement>();
			w.AddComponent<ObjSwitcher>().objsToDeactivate = new[] { w.transform };
			w.GetComponent<ObjSwitcher>().objsToActivate = new Transform[0];
			return w;
		};
		GameObject shop = window("Shop"), bag = window("Bag");
		Host.Frame();

		// The lower window closed before the upper one leaves no entry behind.
		shop.SetActive(true);
		bag.SetActive(true);
		shop.SetActive(false);
		bag.SetActive(false);
		shop.SetActive(true);
		Escape();
		Assert.False(shop.activeSelf);
		// The next Escape presses ToMap, but no level has loaded at once; after 0.1 s a further
		// Escape loads Map.
		Escape();
		Assert.Equal("", Application.loadedLevelName);
		Host.Run(0.1f);
		Escape();
		Assert.Equal("Map", Application.loadedLevelName);
	}

	[Fact]
	public void TheBackKeyRunsTheBackButtonsActionsAndLoadsThePreviousSceneUnlessTheGameIsPaused()
	{
		Host.Reset();
		Host.AddScene("Map", () => { });
		GameObject back = Child(null, "BackButton");
		back.AddComponent<BackButton>().prevScene = "Map";
		back.AddComponent<Common.OpenURL>().url = "market://details";
		PauseObjects pause = Child(null, "PauseWindow").AddComponent<PauseObjects>();
		pause.objectNamesToPause = pause.objectTagsToPause = new string[0];
		pause.objectsToPause = new GameObject[0];
		Host.Frame();

		// While paused, Escape neither opens the URL nor loads a scene.
		pause.Pause();
		Escape();
		Assert.Empty(Application.openedURLs);

		pause.UnPause();
		Host.Key(KeyCode.Escape, true, false);
		Host.Frame();
		Assert.Empty(Application.openedURLs); // a held key acts once, when it is let go
		Escape();
		// On release the back button opens its URL and loads prevScene.
		Assert.Equal(new[] { "market://details" }, Application.openedURLs);
		Assert.Equal("Map", Application.loadedLevelName);
	}

	[Fact]
	public void TheMenuButtonsSwitchMenusTabsObjectsAndColliders()
	{
		Host.Reset();
		GameObject main = Child(null, "Main");
		GameObject shop = Child(null, "Shop");
		shop.SetActive(false);
		GameObject toShop = Child(main, "ToShop");
		toShop.AddComponent<Button>();
		toShop.AddComponent<MoveToMenu>().targetMenu = shop;
		GameObject tabs = Child(shop, "Tabs");
		Child(tabs, "Weapons");
		GameObject potions = Child(tabs, "Potions");
		potions.SetActive(false);
		GameObject potionsTab = Child(shop, "PotionsTab");
		potionsTab.AddComponent<Button>();
		potionsTab.AddComponent<EnableListObj>().listObj = potions;
		BoxCollider2D a = shop.AddComponent<BoxCollider2D>(), b = potionsTab.AddComponent<BoxCollider2D>();
		a.enabled = false;
		GameObject info = Child(shop, "Info");
		info.SetActive(false);
		ObjSwitcher switcher = potionsTab.AddComponent<ObjSwitcher>();
		// The null entry is skipped; Potions is both activated and deactivated, and ends inactive.
		switcher.objsToActivate = new[] { info.transform, potions.transform, null };
		switcher.objsToDeactivate = new[] { potions.transform };
		CollidersSwitcher colliders = potionsTab.AddComponent<CollidersSwitcher>();
		// Likewise b is enabled and then disabled, while a stays enabled.
		colliders.collidersToActivate = new Collider2D[] { a, b };
		colliders.collidersToDeactivate = new Collider2D[] { b };

		toShop.GetComponent<Button>().Press();
		Assert.False(main.activeSelf);
		Assert.True(shop.activeSelf);
		potionsTab.GetComponent<Button>().Press();
		// Turning on Potions through EnableListObj hides its sibling Weapons.
		Assert.False(GameObject.Find("Shop/Tabs/Weapons"));
		Assert.True(info.activeSelf);
		Assert.False(potions.activeSelf);
		Assert.True(a.enabled);
		Assert.False(b.enabled);
	}

	[Fact]
	public void AButtonPressesOtherButtonsByNameSendsItsMessageAndOpensItsUrl()
	{
		Host.Reset();
		GameObject shop = Child(null, "Shop");
		shop.SetActive(false);
		GameObject toShop = Child(null, "ToShop");
		toShop.AddComponent<Button>();
		toShop.AddComponent<EnableObject>().obj = shop;
		MoveObjs clouds = Child(null, "Clouds").AddComponent<MoveObjs>();
		GameObject rate = Child(null, "Rate");
		rate.AddComponent<Button>();
		// "Missing" matches no button and is passed over; ToShop is pressed and opens the shop.
		rate.AddComponent<PressButton>().buttonNames = new[] { "Missing", "ToShop" };
		MessageSender sender = rate.AddComponent<MessageSender>();
		// The null entry is skipped, and the shop takes OnPause without an error.
		sender.objs = new[] { null, clouds.gameObject, shop };
		sender.message = "OnPause";
		rate.AddComponent<Common.OpenURL>().url = "market://details?id=game";
		Child(null, "Shop scene").AddComponent<SetShopPrevLocation>().prevLocationName = "Section1";

		rate.GetComponent<Button>().Press();
		Host.Frame();

		Assert.True(shop.activeSelf);
		Assert.True(clouds.paused);
		Assert.Equal(new[] { "market://details?id=game" }, Application.openedURLs);
		Assert.Equal("Section1", PlayerPrefs.GetString("ShopPrevLocation"));
		Assert.Empty(Host.errors);
	}

	static void Touch(TouchPhase phase, float screenX)
	{
		// y 360 is the middle of the 720-pixel-high screen.
		Host.Touch(phase, new Vector2(screenX, 360));
		Host.Frame();
	}

	[Fact]
	public void DraggingTheMapMovesTheCameraWhichGlidesOnWithinItsBoundsWhileTheLevelsArePaused()
	{
		Host.Reset();
		Camera camera = Scenes.Camera();
		Child(camera.gameObject, "MinPoint", -20);
		Child(camera.gameObject, "MaxPoint", 2);
		GameObject area = Child(camera.gameObject, "SlideArea");
		area.AddComponent<BoxCollider2D>().size = new Vector2(100, 20);
		TransformSlider slider = area.AddComponent<TransformSlider>();
		slider.obj = camera.transform;
		slider.speed = 100;
		slider.inertness = 0.9f;
		slider.lockY = true;
		MoveObjs pack = Child(Child(Child(null, "Levels"), "Level1"), "Pack").AddComponent<MoveObjs>();
		Host.Frame();

		// 144 pixels to the right is 2 units, and the camera moves 2 units the other way, to -2.
		Touch(TouchPhase.Began, 640);
		Touch(TouchPhase.Moved, 712);
		Touch(TouchPhase.Ended, 784);
		Assert.Equal(-2, camera.transform.position.x, 3);
		Host.Frame();
		// While the camera glides, the levels' MoveObjs are paused, and they are resumed once it
		// stops.
		Assert.True(pack.paused);
		Host.Run(2);
		Assert.False(pack.paused);
		// -11 matches -2 minus 9, the sum 0.9 + 0.81 + … of a 1-unit step shrinking by inertness
		// 0.9 each frame.
		Assert.InRange(camera.transform.position.x, -11.1f, -10.9f);

		// Dragging left by 720 pixels would take the camera past MaxPoint 2; it ends between -1
		// and 2 and then stays still.
		Touch(TouchPhase.Began, 640);
		Touch(TouchPhase.Moved, 280);
		Touch(TouchPhase.Ended, -80);
		float x = camera.transform.position.x;
		Host.Run(1);
		Assert.Equal(x, camera.transform.position.x);
		Assert.InRange(x, -1, 2);
	}

	[Fact]
	public void TheInternetCheckReportsDisconnectedOnceToEveryQueuedCallback()
	{
		Host.Reset();
		GameObject platform = Child(null, "PlatformController");
		platform.SetActive(false);
		// Autodetect is off, so the forced Android_Amazon platform is used.
		platform.AddComponent<PlatformController>().data = new PlatformData { autodetect = false, forcePlatform = PlatformType.Android_Amazon };
		platform.SetActive(true);
		GameObject text = Child(null, "DebugText");
		text.AddComponent<TextMesh>();
		text.AddComponent<DebugText>();
		CheckInternet check = Child(null, "CheckInternet").AddComponent<CheckInternet>();
		List<string> reports = new List<string>();

		// Both queued callbacks are answered once with false within 0.1 s, and DebugText shows the
		// disconnected line.
		CheckInternet.instance.CheckingInternet(connected => reports.Add("a " + connected));
		CheckInternet.instance.CheckingInternet(connected => reports.Add("b " + connected));
		Host.Run(0.1f);
		Assert.Equal(new[] { "a False", "b False" }, reports);
		Assert.StartsWith("Disconnected : \n", text.GetComponent<TextMesh>().text);

		// A later call starts a new check and gets its own single answer.
		check.CheckingInternet(connected => reports.Add("c " + connected));
		Host.Run(0.1f);
		Assert.Equal(new[] { "a False", "b False", "c False" }, reports);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheDebugOverlaysRunWithoutErrors()
	{
		Host.Reset();
		// The stars key is checked again at the end to show that onResetPrefs cleared the prefs.
		PlayerPrefs.SetInt("Level1.stars", 3);
		Child(null, "global").AddComponent<Global>();
		GameObject hero = Child(null, "Hero");
		hero.AddComponent<Hero>();
		Child(hero, "Weapon").AddComponent<SocketWeapon>();
		Child(hero, "Inventory");
		GameObject overlay = Child(null, "Debug");
		overlay.AddComponent<Debug1>();
		overlay.AddComponent<DebugInfoLevels>();
		fps counter = overlay.AddComponent<fps>();
		Achievements.AchievementsViewTest events = overlay.AddComponent<Achievements.AchievementsViewTest>();
		// The flags are expected to be cleared after they fire, and onResetPrefs also deletes the
		// PlayerPrefs.
		events.onHeadShot = events.onLevelCompleted = events.onPlayerWounded = events.onResetPrefs = true;
		GameObject text = Child(null, "DebugText");
		text.AddComponent<TextMesh>();
		text.AddComponent<DebugText>();

		// DebugText.text is static; after the run the TextMesh shows exactly "Connected", without
		// the Wave 1 message.
		DebugText.text += "Connected";
		Debug1.ShowMessage("Wave 1", 1);
		Host.Run(2);

		// 59 to 61 frames a second is expected from Host.Run.
		Assert.InRange(counter.framesPerSecond, 59, 61);
		Assert.Equal("Connected", text.GetComponent<TextMesh>().text);
		Assert.False(events.onHeadShot || events.onLevelCompleted || events.onResetPrefs);
		Assert.False(PlayerPrefs.HasKey("Level1.stars"));
		Assert.Empty(Host.errors);
	}
}
