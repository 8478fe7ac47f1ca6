/*
 * Each test builds objects from Host.Reset through the Obj, Sprite and Place helpers, runs
 * Host.Frame so the layout and effect components act, then checks world positions, scales, sorting
 * or alpha. Positions and sizes are compared to three decimals because most of them come from
 * thirds and ninths of the 17.778 by 10 unit view. Later steps move time with Host.Run, call
 * component methods such as Start, SetTransparency, Uprise or Downfall directly, or send messages
 * like OnPause. Most tests end by requiring Host.errors to be empty, so a component that logs an
 * error fails even when its visible result is right.
 */
using UnityEngine;
using Xunit;
using static Scene;

/// <summary>
/// The screen layout (percentages and pixels turned into world positions and sizes), sorting, scrolling and the
/// visual effects, on the stand-in's 1280x720 screen and a camera of orthographic size 5 (72 pixels a world unit).
/// </summary>
public class LayoutTests
{
	/// <summary>
	/// Obj goes through Scene.Child, so parent and position default to the root at (0, 0); every
	/// other helper builds on it.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		return Child(parent, name, x, y);
	}

	static GameObject Sprite(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		// The sprite is an empty Sprite, and the tests treat its scale as its world size: a scale
		// of 4 x 2 gives a 4 x 2 rectangle.
		GameObject obj = Obj(name, parent, x, y);
		obj.AddComponent<SpriteRenderer>().sprite = new Sprite();
		return obj;
	}

	// A 16:9 background picture of 16 x 9 world units.
	static void Background()
	{
		GameObject background = Obj("Background");
		// The 1600 x 900 rect with a centred pivot is what makes the 16 x 9 units; isBackground
		// marks it as the picture the screen is fitted to, which the scale and bar checks depend
		// on.
		background.AddComponent<SpriteRenderer>().sprite = UnityEngine.Sprite.Create(null, new Rect(0, 0, 1600, 900), new Vector2(0.5f, 0.5f));
		background.AddComponent<AdaptImage>().isBackground = true;
	}

	static RelativePositioning Place(GameObject obj, float x, float y)
	{
		// The component is returned so that callers can set relativeObject, allowBillets or
		// destroyOnStart, or call Start, on it; x and y are percentages from the top-left corner.
		RelativePositioning place = obj.AddComponent<RelativePositioning>();
		place.x = x;
		place.y = y;
		return place;
	}

	static void AssertAt(float x, float y, GameObject obj)
	{
		Assert.Equal(x, obj.transform.position.x, 3);
		Assert.Equal(y, obj.transform.position.y, 3);
	}

	[Fact]
	public void TheScreenIsLaidOutByPercentagesAndPixels()
	{
		Host.Reset();
		Scenes.Camera();
		Background();
		GameObject panel = Sprite("Panel");
		Place(panel, 75, 25);
		SpriteSizing size = panel.AddComponent<SpriteSizing>();
		size.width = 20;
		size.height = 30;
		GameObject corner = Obj("Corner");
		// The fields are set while Corner is inactive, so they are already in place when it
		// becomes active again.
		corner.SetActive(false);
		PixelPositioning pixels = corner.AddComponent<PixelPositioning>();
		pixels.alignmentX = HorizontalAlignment.Right;
		pixels.alignmentY = VerticalAlignment.Bottom;
		pixels.x = 64;
		pixels.y = 36;
		corner.SetActive(true);
		GameObject play = Obj("Play");
		Obj("Body", play);
		Obj("Label", play).AddComponent<TextMesh>();
		play.AddComponent<BoxCollider2D>();
		LabeledButton button = play.AddComponent<LabeledButton>();
		button.textValue = "Play";
		button.x = 50;
		button.y = 75;
		button.bodyWidth = 20;
		button.bodyHeight = 10;
		Host.Frame();

		// 17.778 / 16 = 1.111 across and 10 / 9 = 1.111 down, so on a 16:9 screen both axes
		// stretch by the same amount.
		Assert.Equal(1.111f, GameObject.Find("Background").transform.localScale.x, 3);
		Assert.Equal(1.111f, GameObject.Find("Background").transform.localScale.y, 3);
		// 75%, 25%: x = -8.889 + 0.75 × 17.778 = 4.444 and y = 5 − 0.25 × 10 = 2.5, so y is
		// counted down from the top edge.
		AssertAt(4.444f, 2.5f, panel);
		// SpriteSizing turns 20% of 17.778 = 3.556 and 30% of 10 = 3 into the scale of the
		// unit-sized sprite.
		Assert.Equal(3.556f, panel.transform.localScale.x, 3);
		Assert.Equal(3, panel.transform.localScale.y, 3);
		// RelativePositioning is expected to remove itself once it has placed the object.
		Assert.Null(panel.GetComponent<RelativePositioning>());
		// Right and bottom with 64 x 36 pixels: 64 / 72 = 0.889 in from the right edge 8.889 gives
		// 8, and 36 / 72 = 0.5 up from -5 gives -4.5.
		AssertAt(8, -4.5f, corner);
		// 50%, 75% gives x 0 and y = 5 − 7.5 = -2.5; the label takes textValue and the collider
		// takes the 20% body width, 3.556.
		AssertAt(0, -2.5f, play);
		Assert.Equal("Play", play.GetComponentInChildren<TextMesh>().text);
		Assert.Equal(3.556f, play.GetComponent<BoxCollider2D>().size.x, 3);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void OnAScreenNarrowerThan16By9TheBackgroundFitsTheWidthAndThePercentagesFallBetweenTheBars()
	{
		Host.Reset();
		// 1280 x 960 is 4:3, so the view stays 10 units high but is only 13.333 wide, narrower
		// than the 16-unit picture.
		Host.SetScreen(1280, 960);
		Scenes.Camera();
		Background();
		GameObject logo = Sprite("Logo");
		logo.transform.localScale = new Vector3(2, 2, 1);
		logo.AddComponent<AdaptImage>();
		Host.Frame();
		// The logo's own AdaptImage multiplies its scale by 0.75, from 2 to 1.5.
		Assert.Equal(new Vector3(1.5f, 1.5f, 1), logo.transform.localScale);
		// The background scale 13.333 / 16 = 0.833 makes the picture 7.5 high, leaving 1.25-unit
		// strips; the two Billet objects are centred on them at ±(3.75 + 0.625) = ±4.375.
		GameObject[] bars = GameObject.FindGameObjectsWithTag("Billet");
		Assert.Equal(2, bars.Length);
		AssertAt(0, 4.375f, bars[0]);
		AssertAt(0, -4.375f, bars[1]);

		// A window's items are placed again when it rises (UpriseAnimation.Uprise calls their Start).
		GameObject top = Obj("Top"), bottom = Obj("Bottom");
		// With the strips present, 0% height is the picture's top at 3.75, not the view's top at
		// 5.
		Place(top, 50, 0).Start();
		RelativePositioning free = Place(bottom, 100, 100);
		// With allowBillets off the whole view is used, so 100%, 100% is its bottom-right corner,
		// (6.667, -5).
		free.allowBillets = false;
		free.Start();
		AssertAt(0, 3.75f, top);
		AssertAt(6.667f, -5, bottom);

		// One that keeps its component stays between the bars, and a percentage of another object is of its own rectangle.
		GameObject kept = Obj("Kept"), window = Sprite("Window", null, 2, 1), ok = Obj("Ok");
		// Kept keeps its component through the frame and still lands on 3.75, between the strips.
		Place(kept, 50, 0).destroyOnStart = false;
		window.transform.localScale = new Vector3(4, 2, 1);
		// A relative object's rectangle ignores the strips: Window spans x 0..4 and y 0..2, so
		// 100%, 100% is (4, 0).
		Place(ok, 100, 100).relativeObject = window;
		Host.Frame();
		AssertAt(0, 3.75f, kept);
		AssertAt(4, 0, ok);
	}

	[Fact]
	public void OnAScreenWiderThan16By9TheBackgroundStretchesAndNoBarsAreMade()
	{
		Host.Reset();
		// 1440 x 720 is 2:1, 20 units wide: x scale 20 / 16 = 1.25 while y stays 1.111, and with
		// no strip left no Billet objects are made.
		Host.SetScreen(1440, 720);
		Scenes.Camera();
		Background();
		Host.Frame();
		Assert.Equal(1.25f, GameObject.Find("Background").transform.localScale.x, 3);
		Assert.Equal(1.111f, GameObject.Find("Background").transform.localScale.y, 3);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Billet"));
	}

	[Fact]
	public void APercentageRelativeToAnotherObjectIsTakenOfItsRectangleFromItsTopLeft()
	{
		Host.Reset();
		Scenes.Camera();
		GameObject window = Sprite("Window", null, 2, 1);
		window.transform.localScale = new Vector3(4, 2, 1);
		GameObject close = Obj("Close"), ok = Obj("Ok");
		Place(close, 0, 0).relativeObject = window;
		Place(ok, 100, 100).relativeObject = window;
		Host.Frame();

		// 0%, 0% is the rectangle's top-left (0, 2) and 100%, 100% its bottom-right (4, 0).
		AssertAt(0, 2, close);
		AssertAt(4, 0, ok);
	}

	[Fact]
	public void SortingLayersAndOrdersAreSetOnTheRenderersAndEnemiesAreSortedByHeightAroundTheHero()
	{
		Host.Reset();
		// The Hero at y 0 is the height that splits the enemies between the Enemies and
		// FrontEnemies layers.
		Obj("Hero");
		GameObject label = Sprite("Label");
		RenderLayer layer = label.AddComponent<RenderLayer>();
		layer.sortingLayer = "GUI";
		layer.order = 5;
		GameObject panel = Sprite("Panel");
		Sprite("Icon", panel);
		SetChildrenLayers children = panel.AddComponent<SetChildrenLayers>();
		children.layerName = "Popup";
		children.layerOrder = 3;
		GameObject enemies = Obj("Enemies");
		SpriteRenderer back = Sprite("Back", enemies, 0, 1).GetComponent<SpriteRenderer>();
		SpriteRenderer front = Sprite("Front", enemies, 0, -1).GetComponent<SpriteRenderer>();
		enemies.AddComponent<LayerMultiplier>();
		Host.Frame();

		Assert.Equal(("GUI", 5), (label.GetComponent<SpriteRenderer>().sortingLayerName, label.GetComponent<SpriteRenderer>().sortingOrder));
		foreach (SpriteRenderer s in panel.GetComponentsInChildren<SpriteRenderer>())
			Assert.Equal(("Popup", 3), (s.sortingLayerName, s.sortingOrder));
		// Back, above the hero, stays on Enemies with order 0; Front, below, moves to FrontEnemies
		// with order 20, so orders step by 20 from the highest enemy down whatever their layer.
		Assert.Equal(("Enemies", 0), (back.sortingLayerName, back.sortingOrder));
		Assert.Equal(("FrontEnemies", 20), (front.sortingLayerName, front.sortingOrder));

		// A later enemy at y 2 becomes the highest: by the next frame it takes order 0 and pushes
		// Back to 20 and Front to 40.
		SpriteRenderer top = Sprite("Top", enemies, 0, 2).GetComponent<SpriteRenderer>();
		Host.Frame();
		Assert.Equal(("Enemies", 0), (top.sortingLayerName, top.sortingOrder));
		Assert.Equal(("Enemies", 20), (back.sortingLayerName, back.sortingOrder));
		Assert.Equal(("FrontEnemies", 40), (front.sortingLayerName, front.sortingOrder));
	}

	[Fact]
	public void TheBackgroundLoopsWithItsCopyUntilAButtonStopsItAndTheMovingObjectsStopWhilePaused()
	{
		Host.Reset();
		Scenes.Camera();
		GameObject sky = Obj("Sky");
		GameObject clouds = Sprite("Clouds", sky);
		Place(clouds, 50, 50);
		// Width 100% makes the clouds 17.778 units wide, centred at (0, 0) by the placement above.
		clouds.AddComponent<SpriteSizing>().width = 100;
		clouds.AddComponent<LoopTranslate>().speed = 0.2f;
		clouds.AddComponent<LoopBackground>();
		GameObject stop = Obj("Stop");
		stop.AddComponent<Button>();
		stop.AddComponent<SetLoopTranslate>().objs = new[] { clouds.transform };
		GameObject birds = Obj("Birds");
		Obj("Bird", birds);
		MoveObjs move = birds.AddComponent<MoveObjs>();
		move.x = 0.1f;
		move.enabled = true;
		Host.Frame();

		// The copy is expected 17.724 to the left and under Sky, the clouds' own parent, so both
		// move in the same space.
		Transform copy = clouds.GetComponent<LoopBackground>().copy;
		Assert.Equal(-17.724f, copy.position.x, 2);
		Assert.Equal(sky.transform, copy.parent);
		// After 1.8 s the copy has come into view near x 0 while the original has gone back to
		// about where the copy started.
		Host.Run(1.8f);
		Assert.InRange(copy.position.x, 0, 0.5f);
		Assert.InRange(clouds.transform.position.x, -17.724f, -17.2f);

		// Pressing Stop runs SetLoopTranslate on the clouds, and from then on the copy stays where
		// it was.
		stop.GetComponent<Button>().Press();
		Vector3 at = copy.position;
		// OnPause freezes MoveObjs; the bird's x, already past 5 from the earlier frames, must not
		// change during the next second.
		birds.SendMessage("OnPause");
		float bird = birds.transform.GetChild(0).position.x;
		Host.Run(1);
		Assert.Equal(at, copy.position);
		Assert.Equal(bird, birds.transform.GetChild(0).position.x);
		Assert.True(bird > 5);
		Assert.Empty(Host.errors);
	}

	static float Alpha(GameObject obj)
	{
		// Reads the SpriteRenderer colour, so only objects made with Sprite can be checked this
		// way.
		return obj.GetComponent<SpriteRenderer>().color.a;
	}

	[Fact]
	public void TheFadesSetTheAlphaOfSpritesTextsAndMaterials()
	{
		Host.Reset();
		GameObject window = Sprite("Window");
		Obj("Title", window).AddComponent<TextMesh>();
		Transparency transparency = window.AddComponent<Transparency>();
		transparency.value = 0.5f;
		GameObject bar = Sprite("Bar");
		PartTransparency part = bar.AddComponent<PartTransparency>();
		part.percent = 0.75f;
		// percent 0.75 with multiplier 2 is expected to give _TransparentPoint 1 on the bar's
		// shared material.
		part.multiplier = 2;
		GameObject glow = Sprite("Glow");
		glow.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
		AnimatedTransparency appear = glow.AddComponent<AnimatedTransparency>();
		// Glow starts at alpha 0; the test expects it held at maxValue 0.9, not 1, and the
		// component gone within 0.5 s.
		appear.valuePerFrame = 0.25f;
		appear.maxValue = 0.9f;
		Material material = new Material();
		GameObject fog = Obj("Fog");
		fog.SetActive(false);
		// Fog is inactive while the materials are set; defaultValue 0.2 appears as soon as it is
		// activated, before any frame, and value 0.7 only after one.
		MaterialsOpacity opacity = fog.AddComponent<MaterialsOpacity>();
		opacity.materials = new[] { material };
		opacity.defaultValue = 0.2f;
		opacity.value = 0.7f;
		fog.SetActive(true);
		Assert.Equal(0.2f, material.color.a);
		GameObject stars = Obj("Stars");
		Sprite("Star", stars);
		// The Optional tag leaves Ribbon at alpha 1 while VisibleByTimer hides Star.
		Sprite("Ribbon", stars).tag = "Optional";
		VisibleByTimer timer = stars.AddComponent<VisibleByTimer>();
		timer.time = 0.5f;
		timer.fading = timer.disable = true;
		Host.Frame();

		Assert.Equal(0.5f, Alpha(window));
		Assert.Equal(0.5f, window.GetComponentInChildren<TextMesh>().color.a);
		Assert.Equal(1, bar.GetComponent<Renderer>().sharedMaterial.GetFloat("_TransparentPoint"));
		Assert.Equal(0.7f, material.color.a);
		// GameObject.Find skips inactive objects and a missing Unity object converts to false, so
		// this means Star is hidden.
		Assert.False(GameObject.Find("Stars/Star"));
		Assert.Equal(1, Alpha(GameObject.Find("Stars/Ribbon")));

		// The changed value and SetTransparency both take effect within 0.5 s: window alpha 0 and
		// _TransparentPoint 0.
		transparency.value = 0;
		part.SetTransparency(0.25f);
		Host.Run(0.5f);
		Assert.Equal(0, Alpha(window));
		Assert.Equal(0, bar.GetComponent<Renderer>().sharedMaterial.GetFloat("_TransparentPoint"));
		Assert.Equal(0.9f, Alpha(glow));
		Assert.Null(glow.GetComponent<AnimatedTransparency>());
		Host.Run(0.1f);
		// 0.6 s in all is past the 0.5 s timer: Star shows again at alpha 1 and VisibleByTimer has
		// removed itself.
		Assert.Equal(1, Alpha(GameObject.Find("Stars/Star")));
		Assert.Null(stars.GetComponent<VisibleByTimer>());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AWindowRisesFadingInAndFallsBackHidingItselfAndGivingBackTheObjectsItHid()
	{
		Host.Reset();
		Scenes.Camera();
		GameObject hud = Obj("HUD");
		GameObject window = Obj("Window", null, 0, -10);
		window.SetActive(false);
		UpriseAnimation uprise = window.AddComponent<UpriseAnimation>();
		// The window starts at callPoint, y -10; Uprise moves it up from there and Downfall back
		// to it, and speed 10 covers the 10 units within each 1 s run.
		uprise.callPoint = new Vector3(0, -10, 0);
		uprise.animationSpeed = 10;
		// DisableObjects hides the HUD while the window is up and gives it back once the window is
		// hidden.
		window.AddComponent<DisableObjects>().objs = new[] { hud };
		GameObject text = Sprite("Text", window);
		MoveAndFade fade = window.AddComponent<MoveAndFade>();
		fade.spriteToFade = text.GetComponent<SpriteRenderer>();
		fade.fadeSpeed = 0.1f;
		GameObject open = Obj("Open");
		open.AddComponent<Button>();
		open.AddComponent<EnableObject>().obj = window;
		MessageSender hide = open.AddComponent<MessageSender>();
		hide.objs = new[] { window };
		hide.message = "Disable";

		// Open enables the window, a frame runs, then Uprise is called by hand; the HUD is already
		// hidden after that call.
		open.GetComponent<Button>().Press();
		Host.Frame();
		uprise.Uprise();
		Assert.False(hud.activeSelf);
		// After 1 s the window is at the origin and MoveAndFade has brought the text to alpha 1.
		Host.Run(1);
		AssertAt(0, 0, window);
		Assert.Equal(1, Alpha(text));

		// Downfall undoes everything: the window is inactive back at y -10, the text at alpha 0
		// and the HUD active again.
		uprise.Downfall();
		Host.Run(1);
		Assert.False(window.activeSelf);
		Assert.Equal(-10, window.transform.position.y);
		Assert.Equal(0, Alpha(text));
		Assert.True(hud.activeSelf);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ColoursShadowsWrappedTextsAndImageListsAreSetAsTheButtonsAndMessagesAsk()
	{
		Host.Reset();
		GameObject hero = Sprite("Hero");
		Obj("Name", hero).AddComponent<TextMesh>();
		GameObject tint = Obj("Tint");
		tint.AddComponent<Button>();
		ColorCorrection correction = tint.AddComponent<ColorCorrection>();
		correction.objs = new[] { new ColorCorrection.Element { obj = hero.transform, color = Color.red } };
		SetHeroColor heroColor = tint.AddComponent<SetHeroColor>();
		// SetHeroColor paints the cape at once and saves the colour under "Hero.color" as
		// "0|0|1|", blue's red, green and blue parts each followed by a bar.
		heroColor.parts = new[] { Sprite("Cape").GetComponent<SpriteRenderer>() };
		heroColor.color = Color.blue;
		GameObject title = Obj("Title", Obj("Window"), 1, 1);
		title.AddComponent<TextMesh>().text = "one two three four";
		// The title's order is 4; its shadow is expected at 3, one lower.
		title.AddComponent<Renderer>().sortingOrder = 4;
		title.AddComponent<WordWrap>().lineLength = 10;
		CreateTextShadow shadow = title.AddComponent<CreateTextShadow>();
		shadow.shadowColor = Color.black;
		shadow.shadowCoords = new Vector3(0.1f, -0.1f, 0);
		GameObject info = Obj("Info");
		info.AddComponent<TextMesh>().text = "abcd efgh ij";
		info.AddComponent<WordWrapper>().lineWidth = 10;
		GameObject flag = Sprite("Flag");
		ImageListView list = flag.AddComponent<ImageListView>();
		list.sprites = new[] { new Sprite(), new Sprite(), new Sprite() };
		ImageStates states = Sprite("Spikes").AddComponent<ImageStates>();
		states.images = new[] { new Sprite(), new Sprite() };
		Host.Frame();

		tint.GetComponent<Button>().Press();
		Assert.Equal(Color.blue, GameObject.Find("Cape").GetComponent<SpriteRenderer>().color);
		Assert.Equal("0|0|1|", PlayerPrefs.GetString("Hero.color"));
		// The correction is only seen after run time, so the test waits 0.1 s; both the hero's
		// sprite and its child text turn red.
		Host.Run(0.1f);
		Assert.Equal(Color.red, hero.GetComponent<SpriteRenderer>().color);
		Assert.Equal(Color.red, hero.GetComponentInChildren<TextMesh>().color);

		// The shadow is made as Window's second child, next to the title, so GetChild(1) finds it.
		Transform copy = GameObject.Find("Window").transform.GetChild(1);
		// lineLength 10: "one two" fits in 7 characters, and adding " three" would pass 10, so the
		// break comes there.
		Assert.Equal("one two\nthree four", title.GetComponent<TextMesh>().text);
		Assert.Equal((Color.black, 3), (copy.GetComponent<TextMesh>().color, copy.GetComponent<Renderer>().sortingOrder));
		// Shadow x = title x 1 + shadowCoords 0.1 = 1.1.
		Assert.Equal(1.1f, copy.position.x, 3);
		title.SetActive(false);
		// Deactivating the title also deactivates its shadow, even though the shadow is a sibling
		// and not a child.
		Assert.False(copy.gameObject.activeSelf);
		// "abcd efgh" is 9 characters, within lineWidth 10, so only "ij" goes to the second line.
		Assert.Equal("abcd efgh\nij", info.GetComponent<TextMesh>().text);

		// OnPrev from the first sprite wraps to the last, and OnNext from the last wraps back to
		// the first.
		flag.SendMessage("OnPrev");
		Assert.Equal(list.sprites[2], flag.GetComponent<SpriteRenderer>().sprite);
		flag.SendMessage("OnNext");
		Assert.Equal(list.sprites[0], flag.GetComponent<SpriteRenderer>().sprite);
		states.SwitchState(1);
		// State 2 is past the two images, and image 1 stays shown.
		states.SwitchState(2);
		Assert.Equal(states.images[1], states.GetComponent<SpriteRenderer>().sprite);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void PickupsFlyAndFadeAndTheParticlesLightsAndCameraShakeRunTheirCourse()
	{
		Host.Reset();
		Scenes.Camera();
		GameObject popup = Sprite("Popup");
		DropAnimation drop = popup.AddComponent<DropAnimation>();
		// After 0.3 s the popup is inactive and its alpha is back at 1.
		drop.fadeSpeed = 0.25f;
		GameObject coin = Sprite("Coin", null, 0, -2);
		coin.AddComponent<Rigidbody2D>();
		DropAnimationActivatable fly = coin.AddComponent<DropAnimationActivatable>();
		fly.target = Obj("GoldDisplay", null, -6, 4).transform;
		Rocket rocket = Obj("Gem", null, -8, 0).AddComponent<Rocket>();
		rocket.gameObject.AddComponent<Rigidbody2D>();
		// The gem is expected to start with y velocity 5 and an x velocity between 0 and 2.
		rocket.Yforce = 5;
		rocket.XRandLimitForce = 2;
		rocket.leftBoundX = 0.2f;
		rocket.rightBoundX = 0.8f;
		GameObject sparks = Obj("Sparks");
		ParticleSystem particles = sparks.AddComponent<ParticleSystem>();
		particles.startLifetime = 0.5f;
		DisposableEffect effect = sparks.AddComponent<DisposableEffect>();
		// Five particles per burst: 5 after the first frame, 15 after three bursts within 0.3 s,
		// and the object destroyed within 2 s.
		effect.particlesCount = 5;
		effect.times = 3;
		Light light = Obj("Light", Obj("Torch")).AddComponent<Light>();
		// The light's intensity is expected between 0 and 2 and its local y between 0.5 and 1.5.
		light.gameObject.AddComponent<FireLight>();
		GameObject shake = Obj("Shake");
		Animator animator = shake.AddComponent<Animator>();
		shake.AddComponent<ShakeHandler>();
		Host.Frame();

		Assert.Equal(5, particles.particleCount);
		Assert.InRange(rocket.GetComponent<Rigidbody2D>().velocity.x, 0, 2);
		Assert.Equal(5, rocket.GetComponent<Rigidbody2D>().velocity.y);
		fly.Activate();
		Host.Run(0.3f);
		Assert.Equal(15, particles.particleCount);
		Assert.False(popup.activeSelf);
		Assert.Equal(1, Alpha(popup));
		Assert.InRange(light.intensity, 0, 2);
		Assert.InRange(light.transform.localPosition.y, 0.5f, 1.5f);
		// The camera is moved off x 0 before the 2 s run; by the end EndShake is set on the
		// animator.
		Camera.main.transform.position = new Vector3(1, 0, -10);
		Host.Run(2);
		// Destroyed objects convert to false, so these check that the coin and the sparks are
		// gone.
		Assert.False(coin);
		Assert.False(sparks);
		Assert.True(animator.GetBool("EndShake"));
		Assert.Empty(Host.errors);
	}
}
