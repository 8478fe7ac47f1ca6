using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Dialogues, hints, tooltips and tips in a level scene.
/// </summary>
public class DialogTests
{
	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform);
		return child;
	}

	static void Level()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		new GameObject("TouchHandler").AddComponent<TouchHandler>();
		new GameObject("global").AddComponent<Global>();
		new GameObject("Localization").AddComponent<LocalizationManager>();
		PlayerPrefs.SetString("Language", "en");
	}

	static void Tap(Vector3 world)
	{
		Vector2 p = Camera.main.WorldToScreenPoint(world);
		Host.Touch(TouchPhase.Began, p);
		Host.Frame();
		Host.Touch(TouchPhase.Ended, p);
		Host.Frame();
	}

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

		Host.Run(2f);
		Assert.Equal(new[] { "Shoot them before they come." }, Shown());
		Host.Run(1.5f);
		Assert.Empty(Shown());
		Assert.False(manager.DialogueOpened);
		Assert.Equal(GameState.Running, Global.Instance.state);
		Assert.False(wave2.activeSelf);
		Host.Run(1.1f);
		Assert.True(wave2.activeSelf);
		Assert.Empty(manager.dialogs);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ATapOnTheBackSkipsTheReplicaOnlyAfterTheBlockDelay()
	{
		Host.Reset();
		Level();
		DialogManager manager = Dialogs(Dialog(0.1f, "", 2));
		manager.firstDialogBlockDelay = 1;
		Host.Run(0.2f);
		Assert.Equal(new[] { "The orcs are coming! Hold the wall, archer." }, Shown());

		Tap(Vector3.zero);
		Assert.Equal(new[] { "The orcs are coming! Hold the wall, archer." }, Shown());
		Host.Run(1f);
		Tap(Vector3.zero);
		Host.Frame();
		Assert.Equal(new[] { "Shoot them before they come." }, Shown());
		Tap(Vector3.zero);
		Host.Frame();
		Assert.False(manager.DialogueOpened);
		Assert.False(GameObject.Find("DialogManager/Back"));
	}

	[Fact]
	public void ADialogueOpenedWhileOneIsOpenIsQueuedAfterItAndTheGameResumesOnceAfterBoth()
	{
		Host.Reset();
		Level();
		DialogManager manager = Dialogs(Dialog(0, "", 2), Dialog(-1, "boss", 1));
		Host.Frame();
		manager.SendMessage("OnEvent", "boss");
		Host.Run(2.1f);
		Assert.Equal(new[] { "Shoot them before they come." }, Shown());
		Host.Run(1.1f);
		Assert.Equal(new[] { "The orcs are coming! Hold the wall, archer." }, Shown());
		Assert.Equal(GameState.Paused, Global.Instance.state);
		Host.Run(2.1f);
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

		Assert.Equal(new[] { " The orcs are", " coming! Hold", " the wall,", " archer." },
			System.Array.ConvertAll(text.GetComponentsInChildren<TextMesh>(), t => t.text));
		Assert.True(text.transform.FindChild("Line3").position.y < text.transform.FindChild("Line0").position.y);
		Assert.Equal("Knight", window.transform.FindChild("Portrait").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(28f, midSize.height);
		Assert.Equal(73.5f, bot.y);
		Assert.Empty(Host.errors);
	}
}
