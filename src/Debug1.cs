/*
 * Draws a debug overlay with four parts. It shows the frame rate, measured every half second, and
 * a button that cycles the hero's bow string mode. It marks grid cells with a row of numbered
 * boxes along the bottom edge. It also shows a centred message that any code can raise through the
 * static ShowMessage; the message is held for the given seconds and then faded out by Update.
 */
using UnityEngine;

public class Debug1 : MonoBehaviour {
	public GUISkin skin;
	public float chargePower;
	public float value = 0.5f;
	public float movementSpeed = -0.01f;
	private GUIStyle slider;
	private GUIStyle thumb;
	static string message = null;

	private Hero hero;
	private SocketWeapon weapon;
	private float updateInterval = 0.5f;
	private float lastInterval;
	private int frames = 0;
	private float fps;

	private static float messageSeconds;
	private static Color messageTransparency;
	private static bool isShowingMessage;

	private GameObject inventory;

	private SpawnControl spawn;

	private Texture cellTexture;

	private Global global;

	void Start () {
		global = GameObject.Find("global").GetComponent<Global>();
		if (GameObject.Find("SpawnControl")){
			spawn = GameObject.Find("SpawnControl").GetComponent<SpawnControl>();
		}
		cellTexture = (Texture)Resources.Load("Debug/cell", typeof(Texture));
		hero = GameObject.Find("Hero").GetComponent<Hero>();
		weapon = hero.GetComponentInChildren<SocketWeapon>();
		chargePower = weapon.chargePower;
		inventory = hero.transform.FindChild("Inventory").gameObject;

		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}

	void OnGUI() {
		GUI.skin = skin;
		slider = GUI.skin.FindStyle ("horizontalslider");
		thumb = GUI.skin.FindStyle ("horizontalsliderthumb");

		GUI.Label(new Rect(Screen.width*0.5f, 20, 100, 50), fps.ToString());

		if (GUI.Button(new Rect(Screen.width*0.7f, 0, 50, 50), hero.bowStringMode.ToString())){
			hero.bowStringMode++;
			if (hero.bowStringMode > 3){
				// Wraps the value so the mode cycles 1, 2, 3, 1.
				hero.bowStringMode = 1;
			}
		}

		float cellSize = Screen.width * (global.cellSize/100f);
		// global.cellSize is a percentage of screen width. At 10 on an 800 px screen, cells are 80
		// px and 11 boxes are drawn; box i starts at 800 - 80i, so numbering runs leftward from
		// the right edge.
		for (int i = 0; i < System.Convert.ToInt32(100f/global.cellSize) + 1; i++){
			GUI.Box(new Rect(Screen.width - cellSize*i, Screen.height - cellSize, cellSize, cellSize), i.ToString());
		}

		GUIStyle style = GUI.skin.FindStyle("label");
		style.fontSize = 16;

		if (isShowingMessage){
			GUI.color = messageTransparency;
			GUI.Label(new Rect(Screen.width*0.5f - 50, Screen.height*0.5f - 25, 100, 50), message, style);
		}


	}

	void Update() {
		frames++;
		float timeNow = Time.realtimeSinceStartup;
		
		if (timeNow > lastInterval + updateInterval) {
			// Real time is used, so the time scale does not skew the figure; 30 frames over 0.5 s
			// gives 60.
			fps = frames / (timeNow - lastInterval);
			frames = 0;
			lastInterval = timeNow;
		}

		if (isShowingMessage){
			if (messageSeconds > 0){
				messageSeconds -= Time.deltaTime;
			} else if (messageTransparency.a > 0){
				// After the hold time, alpha drops 0.05 per frame, so the fade lasts 20 frames.
				messageTransparency.a -= 0.05f;
			}  else {
				isShowingMessage = false;
			}
		}

	}

	/// <summary>
	/// The state is static, so only one message shows at a time; a new call replaces the text and
	/// restarts the timer.
	/// </summary>
	public static void ShowMessage(string value, int seconds){
		isShowingMessage = true;
		message = value;
		messageTransparency = Color.white;
		messageTransparency.a = 1f;
		messageSeconds = seconds;
	}


}
