/*
 * Checks dialogues, tooltips, hints, tips and trigger components against a simulated host, where
 * each test resets the host and builds its scene by hand. Level supplies the camera, Global and
 * localization in English. Dialog, Dialogs and Waves add dialogue data, the window pool and the
 * wave events, and Shown reads back the text of every open dialogue window. Tooltips and TextLine
 * build the tooltip processor and its wrapped text lines. Time advances through Host.Run and
 * Host.Frame, and input arrives through Tap or Button.Press.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

/// <summary>
/// Dialogues, hints, tooltips and tips in a level scene.
/// </summary>
public class DialogTests
{
	static void Level()
	{
		TouchCamera();
		new GameObject("global").AddComponent<Global>();
		new GameObject("Localization").AddComponent<LocalizationManager>();
		PlayerPrefs.SetString("Language", "en");
	}

	/// <summary>
	/// Each dialogue uses the key Dialog1 and a single member. Its replicas are empty, so the shown
	/// texts come from localizing that key. A startTime of -1 leaves the dialogue to be opened by
	/// its eventName.
	/// </summary>
	static Dialogue Dialog(float startTime, string eventName, int replicas)
	{
		Dialogue dialog = new Dialogue { dialogKeyName = "Dialog1", startTime = startTime, eventName = eventName,
			members = new List<DialogueMember> { new DialogueMember { name = "Knight" } }, replicaList = new List<Replica>() };
		for (int i = 0; i < replicas; i++) dialog.replicaList.Add(new Replica());
		return dialog;
	}

	// The uGUI window pool, and the manager with its full-screen "Back" that skips a replica when tapped.
	static DialogManager Dialogs(params Dialogue[] dialogs)
	{
		GameObject window = Host.Prefab("DialogWindow");
		GameObject icon = Child(window, "Icon"), text = Child(window, "Text");
		window.AddComponent<RectTransform>();
		DialogController controller = window.AddComponent<DialogController>();
		controller.data.dialogImage = window.AddComponent<Image>();
		controller.data.icon = icon.AddComponent<Image>();
		controller.data.text = text.AddComponent<Text>();
		GameObject windows = new GameObject("DialogueWindow");
		// The pool stays inactive while its controller is added and given the prototype, because
		// Unity defers a component's Awake and OnEnable until the object is activated.
		windows.SetActive(false);
		windows.AddComponent<DialogWindowsController>().dialogWindowPrototype = window;
		windows.SetActive(true);

		GameObject manager = new GameObject("DialogManager");
		manager.tag = "DialogManager";
		manager.AddComponent<PauseObjects>();
		GameObject back = Child(manager, "Back");
		back.AddComponent<BoxCollider2D>().size = new Vector2(20, 10);
		back.AddComponent<Button>();
		back.AddComponent<CloseDialogueWindow>();
		// Back starts hidden, and the first test expects it to appear when a dialogue opens.
		back.SetActive(false);
		DialogManager dialogManager = manager.AddComponent<DialogManager>();
		dialogManager.dialogs = new List<Dialogue>(dialogs);
		return dialogManager;
	}

	static List<string> Shown()
	{
		List<string> texts = new List<string>();
		foreach (DialogController c in GameObject.Find("DialogueWindow").GetComponentsInChildren<DialogController>())
			texts.Add(c.data.text.text);
		return texts;
	}

	// "EnemyWaves": wave "1" is empty and its end sends OnEvent("afterWave1"); wave "2" follows after a second.
	static GameObject Waves()
	{
		GameObject waves = new GameObject("EnemyWaves");
		waves.AddComponent<WavesControl>().delay = 1;
		GameObject first = Child(waves, "1");
		first.AddComponent<Button>();
		MessageSender sender = first.AddComponent<MessageSender>();
		sender.message = "OnEvent";
		sender.value = "afterWave1";
		first.SetActive(false);
		GameObject second = Child(waves, "2");
		Child(second, "Orc");
		second.SetActive(false);
		return second;
	}

	[Fact]
	public void AWaveEndOpensItsDialogueWhichPausesTheGameShowsEachReplicaInTurnAndResumes()
	{
		Host.Reset();
		Level();
		DialogManager manager = Dialogs(Dialog(-1, "afterWave1", 2));
		GameObject wave2 = Waves();

		Host.Run(0.5f);
		Assert.True(manager.DialogueOpened);
		Assert.Equal(GameState.Paused, Global.Instance.state);
		Assert.True(GameObject.Find("DialogManager/Back").activeSelf);
		Assert.Equal(new[] { "The orcs are coming! Hold the wall, archer." }, Shown());

		// A silent replica stays one second for each started 20 letters: 43 letters, three seconds.
		Host.Run(2f);
		Assert.Equal(new[] { "The orcs are coming! Hold the wall, archer." }, Shown());
		Host.Run(1f);
		Assert.Equal(new[] { "Shoot them before they come." }, Shown());
		Host.Run(2f);
		Assert.Empty(Shown());
		Assert.False(manager.DialogueOpened);
		Assert.Equal(GameState.Running, Global.Instance.state);
		// WavesControl.delay is 1, so the second wave comes on only after the dialogue has been
		// closed for a second.
		Assert.False(wave2.activeSelf);
		Host.Run(1.1f);
		Assert.True(wave2.activeSelf);
		// Dialogues that have been shown are removed from the manager's list.
		Assert.Empty(manager.dialogs);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ATapOnTheBackSkipsTheReplicaOnlyAfterTheBlockDelay()
	{
		Host.Reset();
		Level();
		Dialogue dialog = Dialog(0.1f, "", 2);
		// A clip of 3 × 44100 samples at 44100 Hz runs three seconds.
		dialog.replicaList[0].clip = AudioClip.Create("knight", 44100 * 3, 1, 44100, false);
		DialogManager manager = Dialogs(dialog);
		AudioSource voice = new GameObject("GameSound").AddComponent<AudioSource>();
		voice.gameObject.AddComponent<GameSound>();
		Host.Run(0.2f);
		Assert.Equal(new[] { "The orcs are coming! Hold the wall, archer." }, Shown());

		// The first tap comes within the block delay and is ignored, while the replica's clip
		// plays as a one-shot.
		Tap(Vector3.zero);
		Assert.Equal(new[] { "The orcs are coming! Hold the wall, archer." }, Shown());
		Assert.Equal("knight", voice.oneShots[0].name);
		Host.Run(2f);
		Assert.Equal(new[] { "The orcs are coming! Hold the wall, archer." }, Shown());
		Tap(Vector3.zero);
		Host.Frame();
		Assert.Equal(new[] { "Shoot them before they come." }, Shown());
		Tap(Vector3.zero);
		Host.Frame();
		Assert.False(manager.DialogueOpened);
		// GameObject.Find returns only active objects, so this checks that Back is inactive or
		// gone.
		Assert.False(GameObject.Find("DialogManager/Back"));
	}

	[Fact]
	public void ADialogueOpenedWhileOneIsOpenIsQueuedAfterItAndTheGameResumesOnceAfterBoth()
	{
		Host.Reset();
		Level();
		DialogManager manager = Dialogs(Dialog(0, "", 2), Dialog(-1, "boss", 1));
		Host.Frame();
		// The boss dialogue has startTime -1 and opens on this event while the first dialogue is
		// still open.
		manager.SendMessage("OnEvent", "boss");
		Host.Run(3.1f);
		// After the first replica's three seconds, the second replica of the first dialogue is
		// shown.
		Assert.Equal(new[] { "Shoot them before they come." }, Shown());
		Host.Run(2.1f);
		// The boss dialogue follows and the game stays paused between the two dialogues.
		Assert.Equal(new[] { "The orcs are coming! Hold the wall, archer." }, Shown());
		Assert.Equal(GameState.Paused, Global.Instance.state);
		Host.Run(3.1f);
		Assert.False(manager.DialogueOpened);
		Assert.Equal(GameState.Running, Global.Instance.state);
		Assert.Empty(manager.dialogs);
	}

	[Fact]
	public void TheOlderDialogueWindowWrapsTheReplicaIntoLinesAndGrowsItsFrame()
	{
		Host.Reset();
		Level();
		Dialogue dialog = Dialog(0, "", 1);
		dialog.members[0].portrait = Resources.Load<Sprite>("Portraits/Knight");
		Dialogs(dialog);
		GameObject window = GameObject.Find("DialogueWindow");
		Child(window, "Portrait").AddComponent<SpriteRenderer>();
		GameObject text = Child(window, "Text");
		GameObject mid = Child(window, "mid");
		mid.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Dialog/mid");
		SpriteSizing midSize = mid.AddComponent<SpriteSizing>();
		// The sizing and positioning components keep working after Start, so the test can read the
		// heights and offsets they compute.
		midSize.DestroyOnStart = false;
		midSize.height = 10;
		mid.AddComponent<RelativePositioning>().destroyOnStart = false;
		RelativePositioning bot = Child(window, "bot").AddComponent<RelativePositioning>();
		bot.destroyOnStart = false;
		bot.y = 60;
		GameObject line = Host.Prefab("TextLine");
		line.AddComponent<TextMesh>();
		line.AddComponent<RelativePositioning>().y = 40;
		window.AddComponent<DialogueWindow>().textLinePrototype = line.transform;

		Host.Frame();

		// The text is wrapped into TextMesh copies of the line prototype, each starting with a
		// space.
		Assert.Equal(new[] { " The orcs are", " coming! Hold", " the wall,", " archer." },
			System.Array.ConvertAll(text.GetComponentsInChildren<TextMesh>(), t => t.text));
		Assert.True(text.transform.FindChild("Line3").position.y < text.transform.FindChild("Line0").position.y);
		Assert.Equal("Knight", window.transform.FindChild("Portrait").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(28f, midSize.height);
		Assert.Equal(73.5f, bot.y);
		// Switching the orientation to Right anchors the lines to the right.
		window.SendMessage("OnSetWindowOrientation", WindowOrientation.Right);
		Assert.Equal(TextAnchor.MiddleRight, text.transform.FindChild("Line0").GetComponent<TextMesh>().anchor);
		Assert.Empty(Host.errors);
	}

	/// <summary>
	/// A line prototype: a TextMesh that RelativePositioning offsets by y.
	/// </summary>
	static Transform TextLine(float y)
	{
		GameObject line = Host.Prefab("TextLine");
		line.AddComponent<TextMesh>();
		line.AddComponent<RelativePositioning>().y = y;
		return line.transform;
	}

	// "GUI/TooltipProcessor" with its window prototype: it rises from the processor, pauses the game, and its
	// "Close" button sends Deactivate to it.
	static GameObject Tooltips()
	{
		GameObject gui = new GameObject("GUI");
		GameObject processor = Child(gui, "TooltipProcessor");
		processor.tag = "ToolTipProcessor";
		// The window begins at the processor's position and rises from there.
		processor.transform.position = new Vector3(4, -3, 0);
		GameObject window = Host.Prefab("Tooltip");
		Child(window, "Label").AddComponent<TextMesh>();
		GameObject close = Child(window, "Close");
		// Once the window has settled at the origin, the Close button lies at world (0, -2), which
		// is where the test taps.
		close.transform.localPosition = new Vector3(0, -2, 0);
		close.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
		close.AddComponent<Button>();
		MessageSender sender = close.AddComponent<MessageSender>();
		sender.objs = new[] { window };
		sender.message = "Deactivate";
		UpriseAnimation uprise = window.AddComponent<UpriseAnimation>();
		uprise.scale = true;
		uprise.animationSpeed = 10;
		window.AddComponent<PauseObjects>();
		Tooltip tooltip = window.AddComponent<Tooltip>();
		tooltip.textPrototype = TextLine(40);
		// Text is wrapped at 20 symbols per line.
		tooltip.symbolsLimit = 20;
		processor.AddComponent<TooltipProcessor>().prototype = window.transform;
		return processor;
	}

	[Fact]
	public void AShowTooltipButtonOpensATooltipThatPausesAndRisesAndItsCloseButtonDropsIt()
	{
		Host.Reset();
		Level();
		GameObject processor = Tooltips();
		GameObject info = new GameObject("Info");
		info.transform.position = new Vector3(-4, 3, 0);
		info.AddComponent<BoxCollider2D>();
		info.AddComponent<Button>();
		ShowTooltip show = info.AddComponent<ShowTooltip>();
		show.tooltipProc = processor;
		show.msg = "Уровень недоступен";

		Tap(info);
		Host.Frame();
		GameObject window = GameObject.Find("Tooltip");
		Assert.Equal("Level locked", window.transform.FindChild("Label").GetComponent<TextMesh>().text);
		Assert.Equal(GameState.Paused, Global.Instance.state);
		// Right after opening, the window is still near the processor at x = 4.
		Assert.True(window.transform.position.x > 3);
		Host.Run(1f);
		Assert.Equal(Vector3.zero, window.transform.position);
		Assert.Equal(Vector3.one, window.transform.localScale);

		Tap(new Vector3(0, -2, 0));
		Host.Run(0.2f);
		// While it closes, the window moves back toward the processor and shrinks, and the game
		// stays paused until it is gone.
		Assert.True(window.transform.position.x > 2 && window.transform.localScale.x < 0.5f);
		Assert.Equal(GameState.Paused, Global.Instance.state);
		Host.Run(0.35f);
		// Unity's equality check treats a destroyed object as false.
		Assert.False(window);
		Assert.Equal(GameState.Running, Global.Instance.state);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ATooltipWaitsForTheOpenDialogueAndOnlyOneTooltipIsOpenAtATime()
	{
		Host.Reset();
		Level();
		Dialogs(Dialog(0, "", 1));
		GameObject processor = Tooltips();
		GameObject local = new GameObject("Hint");
		local.AddComponent<Button>();
		ShowToolTipLocal showLocal = local.AddComponent<ShowToolTipLocal>();
		showLocal.tooltipProc = processor;
		showLocal.group = "Tips";
		showLocal.id = "aim";
		Host.Frame();

		local.GetComponent<Button>().Press();
		// The open dialogue's single replica lasts three seconds, so the tooltip may appear only
		// after it ends.
		Host.Run(2.9f);
		Assert.Empty(GameObject.Find("GUI").GetComponentsInChildren<Tooltip>());
		Host.Run(0.3f);
		Tooltip tooltip = GameObject.Find("GUI").GetComponentInChildren<Tooltip>();
		// The first text is empty, and the localized text follows in wrapped lines.
		Assert.Equal(new[] { "", " Touch the field", " where the arrow", " should fly" },
			System.Array.ConvertAll(tooltip.GetComponentsInChildren<TextMesh>(), t => t.text));

		processor.GetComponent<TooltipProcessor>().ShowMessage("Sold out");
		local.GetComponent<Button>().Press();
		Host.Run(0.5f);
		// A second request while a tooltip is open still leaves only one tooltip.
		Assert.Single(GameObject.Find("GUI").GetComponentsInChildren<Tooltip>());
	}

	static GameObject Hint(int helpNum)
	{
		GameObject hint = new GameObject("Help" + helpNum);
		Child(hint, "Arrow");
		// CheckHelp decides on the first frame whether this hint stays.
		hint.AddComponent<CheckHelp>().helpNum = helpNum;
		return hint;
	}

	[Fact]
	public void AHintIsShownOnceHidesWhileTheGameIsPausedAndGoesWhenItsLessonIsDone()
	{
		Host.Reset();
		GameObject hint = Hint(-1);
		PauseObjects pause = new GameObject("PauseWindow").AddComponent<PauseObjects>();
		pause.objectsToPause = new[] { hint };
		Host.Frame();
		// Showing the hint stores 1 under "Help" plus its number, so the same hint is never shown
		// again.
		Assert.Equal(1, PlayerPrefs.GetInt("Help-1"));

		pause.Pause();
		// Pausing hides the hint's Arrow child, and unpausing brings it back.
		Assert.False(GameObject.Find("Help-1/Arrow"));
		pause.UnPause();
		Assert.True(GameObject.Find("Help-1/Arrow"));
		// The saved Torch count marks the lesson as done, and the hint goes on the next frame.
		PlayerPrefs.SetInt("Torch.count", 1);
		Host.Frame();
		Assert.False(hint);

		// A second hint with the same number is removed at once, because its key is already saved.
		hint = Hint(-1);
		Host.Frame();
		Assert.False(hint);
	}

	[Fact]
	public void AHintFromThreeOnNeedsTheMenuMessageNamingItAndAnUnlockedWeaponSuppressesEveryHint()
	{
		Host.Reset();
		GameObject third = Hint(3), fourth = Hint(4);
		// From hint 3 on, a hint stays only if the menu message names it: here only hint 4
		// survives.
		PlayerPrefs.SetString("GameMenu.msg", "Help4Activate");
		Host.Frame();
		Assert.False(third);
		Assert.True(fourth);
		// A saved bow level ends hint 4.
		PlayerPrefs.SetInt("Simple bow.level", 1);
		Host.Frame();
		Assert.False(fourth);

		// With a weapon unlocked, even hint 1 is removed.
		PlayerPrefs.SetInt("WeaponUnlocked", 1);
		GameObject first = Hint(1);
		Host.Frame();
		Assert.False(first);
	}

	[Fact]
	public void TipsShowARandomLocalizedTipInLinesAndFollowTheLanguage()
	{
		Host.Reset();
		Level();
		GameObject tips = new GameObject("Tips");
		GameObject tip = Child(tips, "Tip");
		GameObject text = Child(tip, "mode0"), pictured = Child(tip, "mode1");
		Child(pictured, "Image").AddComponent<SpriteRenderer>();
		text.SetActive(false);
		pictured.SetActive(false);
		Tips component = tips.AddComponent<Tips>();
		// Both tips use the same text, and only the second has a picture, which selects the mode1
		// template.
		component.tips = new[] { new Tip { tipTextId = "aim" }, new Tip { tipTextId = "aim", image = new Sprite() } };
		component.textPrototype = TextLine(70);
		component.symbolsLimit = 20;
		Localization title = new GameObject("Title").AddComponent<Localization>();
		title.gameObject.AddComponent<TextMesh>();
		title.group = "PauseMenu";
		title.id = "win";
		Host.Frame();
		Assert.True(text.activeSelf);
		// Here the first line has no leading space, unlike the tooltip's lines.
		Assert.Equal(new[] { "Touch the field", " where the arrow", " should fly" },
			System.Array.ConvertAll(text.GetComponentsInChildren<TextMesh>(), t => t.text));

		// Changing the saved language makes the tips show again on the next frame.
		PlayerPrefs.SetString("Language", "ru");
		Host.Frame();
		// This time the tip with the picture comes up, and only its template is shown.
		Assert.False(text.activeSelf);
		Assert.Equal(new[] { "Коснись поля там,", " куда лететь стреле" },
			System.Array.ConvertAll(pictured.GetComponentsInChildren<TextMesh>(), t => t.text));
	}

	[Fact]
	public void ATimeTriggerRunsTheActivatablesOnItsObjectOnceItsTimeIsUp()
	{
		Host.Reset();
		GameObject target = new GameObject("Target");
		target.SetActive(false);
		GameObject trigger = new GameObject("Trigger");
		trigger.AddComponent<TimeTrigger>().time = 1;
		trigger.AddComponent<EnableObject>().obj = target;
		Host.Run(0.9f);
		Assert.False(target.activeSelf);
		Host.Run(0.2f);
		Assert.True(target.activeSelf);
		// The trigger removes itself after firing but leaves the EnableObject it ran.
		Assert.Null(trigger.GetComponent<TimeTrigger>());
		Assert.NotNull(trigger.GetComponent<EnableObject>());
	}

	[Fact]
	public void TriggerConditionActivatorSetsItsParameterWhenEveryKeyOfOneConditionIsSaved()
	{
		Host.Reset();
		PlayerPrefs.SetInt("Level1.stars", 1);
		Animator[] animators = new Animator[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject go = new GameObject("Sign");
			// The object stays inactive while the activator is set up, so its checks run on
			// activation with every field assigned.
			go.SetActive(false);
			animators[i] = Child(go, "Arrow").AddComponent<Animator>();
			TriggerConditionActivator activator = go.AddComponent<TriggerConditionActivator>();
			activator.parameterName = "show";
			activator.parameterType = AnimatorParameters.Bool;
			activator.parameterValue = 1;
			// One condition is enough, but all of its keys must be saved. Only Level1.stars is
			// saved, so the first sign fails both conditions, while the second sign meets its
			// second condition.
			activator.conditions = new[] {
				new Condition { conditionComponents = new[] { "Level1.stars", "Level2.stars" } },
				new Condition { conditionComponents = new[] { i == 0 ? "Level3.stars" : "Level1.stars" } } };
			go.SetActive(true);
		}
		Assert.False(animators[0].GetBool("show"));
		Assert.True(animators[1].GetBool("show"));
	}
}
