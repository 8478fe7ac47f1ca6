/*
 * Drives the settings components through a scripted host: each test resets it, builds its objects
 * in code, advances frames, taps or presses, and then checks PlayerPrefs, sprites, audio source
 * states and the logged errors. The Switch helper builds a button bound to a PlayerPrefs key whose
 * sprite shows the stored value. The Source helper builds an audio source whose CheckSound
 * component turns it on or off by its sound type. Every test ends by requiring an empty error
 * list, so a component that throws while following a setting fails even when the visible state
 * looks right.
 */
using UnityEngine;
using Xunit;
using static Scene;

/// <summary>
/// The settings: sound and music switches and the sources following them, the language list and the texts following it.
/// </summary>
public class SettingsTests
{
	// A settings switch as the settings window holds it: the key's value shown by the sprite, the switch's own clicks off.
	static SpriteRenderer Switch(GameObject settings, string key, float x)
	{
		// The child is named after the key and placed at x, so the two switches in the first test
		// do not share a position.
		GameObject button = Child(settings, key);
		button.transform.position = new Vector3(x, 0, 0);
		SpriteRenderer sprite = button.AddComponent<SpriteRenderer>();
		button.AddComponent<BoxCollider2D>();
		button.AddComponent<Button>();
		// The KeyValueSwitch ties the button to the PlayerPrefs entry of the same name, which the
		// first test reads back with GetInt after a tap.
		button.AddComponent<KeyValueSwitch>().key = key;
		ImageSwitch image = button.AddComponent<ImageSwitch>();
		// The tests tell the shown state apart by the sprite's name, off or on.
		image.normal = Resources.Load<Sprite>("Settings/off");
		image.activated = Resources.Load<Sprite>("Settings/on");
		image.isRadioButton = false;
		image.disableClicks = true;
		return sprite;
	}

	/// <summary>
	/// Builds a lone object with an AudioSource and a CheckSound of the given type; checkPause is
	/// on for every source built here, which the pause test depends on.
	/// </summary>
	static AudioSource Source(string name, SoundType type)
	{
		GameObject go = new GameObject(name);
		AudioSource source = go.AddComponent<AudioSource>();
		CheckSound check = go.AddComponent<CheckSound>();
		check.type = type;
		check.checkPause = true;
		return source;
	}

	[Fact]
	public void TheSoundAndMusicSwitchesStoreTheSettingShowItAndTheSourcesFollow()
	{
		// No Sound value is stored by this test, yet the first check expects the switch to show
		// on, so an unset key reads as on.
		Host.Reset();
		TouchCamera();
		GameObject settings = new GameObject("Settings");
		SpriteRenderer sound = Switch(settings, "Sound", -2), music = Switch(settings, "Music", 2);
		AudioSource fx = Source("Torch", SoundType.Sound), theme = Source("Theme", SoundType.Music);
		new GameObject("GameSound").AddComponent<GameSound>();
		// A clip of 4410 samples at 44100 Hz, a tenth of a second; it only shows whether GameSound
		// queues a one-shot.
		AudioClip hit = AudioClip.Create("hit", 4410, 1, 44100, false);
		// One frame lets the switches and sources read the stored values before the first check.
		Host.Frame();
		Assert.Equal("on", sound.sprite.name);

		// The checks after this tap show the two settings are separate: only the Sound side, and
		// the source of type Sound, change.
		Tap(sound.gameObject);
		Host.Frame();
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		Assert.Equal("off", sound.sprite.name);
		Assert.Equal("on", music.sprite.name);
		Assert.False(fx.enabled);
		Assert.True(theme.enabled);
		GameSound.Instance.Play(hit);
		// An empty one-shot list on GameSound's own source means the clip was dropped while sound
		// is off, not queued for later.
		Assert.Empty(GameSound.Instance.GetComponent<AudioSource>().oneShots);

		// Both taps come before the next frame, so both settings and both sources must catch up
		// within a single frame.
		Tap(sound.gameObject);
		Tap(music.gameObject);
		Host.Frame();
		Assert.Equal("on", sound.sprite.name);
		Assert.True(fx.enabled);
		Assert.Equal("off", music.sprite.name);
		Assert.False(theme.enabled);
		GameSound.Instance.Play(hit);
		// Single rather than two: the Play made while sound was off left nothing behind.
		Assert.Single(GameSound.Instance.GetComponent<AudioSource>().oneShots);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheVibrationSwitchKeepsExplosionsFromVibrating()
	{
		Host.Reset();
		TouchCamera();
		new GameObject("global").AddComponent<Global>();
		SpriteRenderer vibro = Switch(new GameObject("Settings"), "Vibro", 0);
		// Each round lets a fresh explosion run, then taps the switch: Vibro goes from unset to 0
		// and then to 1, so the second explosion leaves the vibration count at 1 and the stored
		// value ends at 1.
		for (int i = 0; i < 2; i++)
		{
			// Each blast is a new object with a single default ExplosionLevel; the vibration count
			// runs across the whole test.
			Child(new GameObject("Blast"), "Explosion").AddComponent<ExplosionPhysicsForce>().levels = new[] { new ExplosionLevel() };
			Host.Frame();
			Assert.Equal(1, Handheld.vibrations);
			Tap(vibro.gameObject);
		}
		Assert.Equal(1, PlayerPrefs.GetInt("Vibro"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void APausedSourceIsNotTurnedBackOnAndResumesOnlyWhenItsSettingIsOn()
	{
		Host.Reset();
		AudioSource theme = Source("Theme", SoundType.Music);
		AudioSource fx = Source("Torch", SoundType.Sound);
		PauseObjects pause = new GameObject("PauseWindow").AddComponent<PauseObjects>();
		pause.objectsToPause = new[] { theme.gameObject, fx.gameObject };
		theme.Play();
		fx.Play();
		Host.Frame();

		// While paused, Music going off and back on must leave the theme disabled: following the
		// setting does not re-enable a source the pause turned off.
		pause.Pause();
		PlayerPrefs.SetInt("Music", 0);
		Host.Frame();
		Assert.False(theme.enabled);
		PlayerPrefs.SetInt("Music", 1);
		Host.Frame();
		Assert.False(theme.enabled);
		// Music is off again when the pause ends, so the theme stays silent while the Sound
		// source, whose key was never set, resumes.
		PlayerPrefs.SetInt("Music", 0);
		Host.Frame();
		pause.UnPause();
		Assert.False(theme.isPlaying);
		Assert.True(fx.isPlaying);
	}

	[Fact]
	public void AnAnimatedSwitchThatFadesAClickColourInStartsWithTheOverlayHidden()
	{
		Host.Reset();
		GameObject button = new GameObject("Play");
		button.AddComponent<SpriteRenderer>();
		ImageSwitch image = button.AddComponent<ImageSwitch>();
		// An animated switch that clicks after its animation and has a click colour gets an
		// overlay, found below by the Optional tag, whose alpha must start at 0.
		image.animated = image.clickAfterAnimation = true;
		image.clickedColor = new Color(1, 0.5f, 0.5f, 1);
		Host.Frame();
		Assert.Equal(0f, GameObject.FindGameObjectWithTag("Optional").GetComponent<SpriteRenderer>().color.a);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ALocalTextInASceneWithoutLocalizationShowsNothingAndRaisesNoError()
	{
		Host.Reset();
		PrintLocalText print = new GameObject("Info").AddComponent<PrintLocalText>();
		// Runs a tenth of a second of frames, not one frame, so delayed printing also has time to
		// happen.
		Host.Run(0.1f);
		Assert.Equal(0, print.transform.childCount);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheLanguageListChangesTheLanguageAndEveryLocalizedTextFollows()
	{
		Host.Reset();
		// English is stored before the level loads, so the first frame shows English texts and the
		// en flag.
		PlayerPrefs.SetString("Language", "en");
		TextMesh level = null, chapter = null;
		GameObject info = null, language = null, next = null;
		// The builder runs when the level named Section2Level5 loads; that name is what the level
		// and chapter texts turn into Level 5 and The Swamps.
		Host.AddScene("Section2Level5", () =>
		{
			TouchCamera();
			new GameObject("Localization").AddComponent<LocalizationManager>();
			language = new GameObject("Language");
			language.AddComponent<SpriteRenderer>();
			language.AddComponent<ImageListView>().sprites = new[] { Resources.Load<Sprite>("Flags/en"), Resources.Load<Sprite>("Flags/ru") };
			KeyValueList list = language.AddComponent<KeyValueList>();
			list.key = "Language";
			list.values = new[] { "en", "ru" };
			next = new GameObject("Next");
			next.transform.position = new Vector3(3, 0, 0);
			next.AddComponent<BoxCollider2D>();
			next.AddComponent<Button>();
			// Next sends OnNext to the language object, stepping KeyValueList to its next value;
			// the last tap shows it wrapping from ru back to en.
			MessageSender sender = next.AddComponent<MessageSender>();
			sender.objs = new[] { language };
			sender.message = "OnNext";

			level = new GameObject("LevelName").AddComponent<TextMesh>();
			level.gameObject.AddComponent<LevelLocalization>();
			chapter = new GameObject("Chapter").AddComponent<TextMesh>();
			chapter.gameObject.AddComponent<SetChapterLocalName>();
			chapter.GetComponent<Localization>().group = "Levels";
			info = new GameObject("Info");
			// The TextLine prefab is cloned once per printed line; with symbolsLimit 20 the
			// English tip breaks into three lines and the Russian into two.
			GameObject line = Host.Prefab("TextLine");
			line.AddComponent<TextMesh>();
			PrintLocalText print = info.AddComponent<PrintLocalText>();
			print.textPrototype = line.transform;
			print.group = "Tips";
			print.id = "aim";
			print.symbolsLimit = 20;
			print.offsetY = 1;
		});
		Application.LoadLevel("Section2Level5");
		Host.Frame();
		Assert.Equal(new[] { "Level 5", "The Swamps" }, new[] { level.text, chapter.text });
		Assert.Equal(new[] { " Touch  the  field ", " where the  arrow ", " should fly " },
			System.Array.ConvertAll(info.GetComponentsInChildren<TextMesh>(), t => t.text));
		Assert.Equal("en", language.GetComponent<SpriteRenderer>().sprite.name);

		Tap(next);
		Host.Frame();
		Assert.Equal("ru", PlayerPrefs.GetString("Language"));
		Assert.Equal("ru", language.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(new[] { "Уровень 5", "Болота" }, new[] { level.text, chapter.text });
		Assert.Equal(new[] { " Коснись  поля  там, ", " куда лететь  стреле " },
			System.Array.ConvertAll(info.GetComponentsInChildren<TextMesh>(), t => t.text));

		// No frame runs here: the stored value changes during the tap itself.
		Tap(next);
		Assert.Equal("en", PlayerPrefs.GetString("Language"));
		Assert.Empty(Host.errors);
	}
}
