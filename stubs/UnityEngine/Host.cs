// The host's part (not a Unity API): the frame loop, scenes and prefabs, screen and input of the next frame, reset between tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static bool inFrame;
		// Exceptions thrown by scripts' messages, Invokes and coroutines: logged and kept here, and the frame goes on.
		public static readonly List<Exception> errors = new List<Exception>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
		internal static readonly List<(MonoBehaviour owner, string name, float at, float rate)> invokes = new List<(MonoBehaviour, string, float, float)>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static string pendingLevel;
		static float fixedTime;
		internal static int frameCount;

		public static void Reset()
		{
			foreach (GameObject g in objects)
			{
				foreach (Component c in g.components) c.destroyed = true;
				g.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			destroys.Clear();
			invokes.Clear();
			coroutines.Clear();
			scenes.Clear();
			errors.Clear();
			Resources.prefabs.Clear();
			Resources.placeholders.Clear();
			Physics2D.Reset();
			PlayerPrefs.DeleteAll();
			Input.Clear();
			Input.mouse = Vector3.zero;
			Random.InitState(12345);
			Time.time = Time.deltaTime = Time.unscaledTime = Time.timeSinceLevelLoad = 0f;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			SetScreen(1280, 720);
			systemLanguage = SystemLanguage.English;
			Application.loadedLevelName = "";
			Application.targetFrameRate = -1;
			Application.openedURLs.Clear();
			Handheld.vibrations = 0;
			GUI.color = Color.white;
			OnePF.OpenIAB.succeedNext = false;
			Playscape.Analytics.Report.Instance.reports.Clear();
			AdsPlayscape.Instance.ResetGoldX2();
			pendingLevel = null;
			fixedTime = 0f;
			frameCount = 0;
			inFrame = false;
		}

		// Pending Starts, fixed steps (FixedUpdate, then 2D physics), Update, due Invokes and coroutines, LateUpdate,
		// OnGUI, end-of-frame coroutines, due destroys, a pending LoadLevel; then this frame's input is cleared.
		public static void Frame(float seconds = 1f / 60f)
		{
			inFrame = true;
			frameCount++;
			float dt = seconds * Time.timeScale;
			Time.time += dt;
			Time.unscaledTime += seconds;
			Time.timeSinceLevelLoad += dt;
			Time.deltaTime = dt;
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (Live(b) && !b.started) { b.started = true; b.Message("Start"); }
			Time.deltaTime = Time.fixedDeltaTime; // as in FixedUpdate
			// Catch-up fixed steps: with the default 0.02 step and 1/60 s frames, the first frame
			// banks about 0.0167 and runs none; the second reaches about 0.0333, runs one and
			// keeps about 0.0133. The 0.999 factor lets float drift still count as a full step.
			for (fixedTime += dt; fixedTime >= Time.fixedDeltaTime * 0.999f; fixedTime -= Time.fixedDeltaTime)
			{
				Each("FixedUpdate", true);
				Physics2D.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = dt;
			Each("Update", true);
			RunInvokes();
			RunCoroutines(false);
			Each("LateUpdate", false);
			Each("OnGUI", false);
			RunCoroutines(true);
			foreach (var d in destroys.ToArray())
				if (d.at <= Time.time) { destroys.Remove(d); DestroyNow(d.obj, true); }
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
			Input.Clear();
			inFrame = false;
		}

		public static void Run(float seconds, float frame = 1f / 60f)
		{
			// The small subtraction keeps float error from adding a frame: Run(1) at 1/60 gives
			// Ceiling(59.999) = 60 frames.
			for (int n = (int)Math.Ceiling(seconds / frame - 1e-3); n > 0; n--) Frame(frame);
		}

		static bool Live(MonoBehaviour b) => !b.destroyed && !b.dying && !b.gameObject.dying && b.awoken && b.enabledSelf && b.gameObject.activeInHierarchy && b.gameObject.inScene;

		static void Each(string message, bool startFirst)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!Live(b) || !b.started && !startFirst) continue;
				if (!b.started)
				{
					b.started = true;
					b.Message("Start");
					if (!Live(b)) continue;
				}
				b.Message(message);
			}
		}

		static void RunInvokes()
		{
			var due = invokes.FindAll(v => v.at <= Time.time);
			invokes.RemoveAll(v => v.at <= Time.time || v.owner.destroyed);
			foreach (var v in due)
			{
				if (v.owner.destroyed) continue;
				if (v.rate > 0f) invokes.Add((v.owner, v.name, v.at + v.rate, v.rate));
				if (!v.owner.Message(v.name))
					Debug.LogError("Trying to Invoke method: " + v.owner.GetType().Name + "." + v.name + " couldn't be called.");
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.Ready(endOfFrame)) co.Step();
			coroutines.RemoveAll(co => co.done || co.owner.destroyed);
		}

		internal static void Error(Exception e)
		{
			Console.WriteLine("Exception: " + e);
			errors.Add(e);
		}

		// Destroys an object and what it holds now (OnDisable/OnDestroy for scripts that had woken).
		internal static void DestroyNow(Object obj, bool messages)
		{
			if ((object)obj == null || obj.destroyed) return;
			if (obj is GameObject g)
			{
				foreach (Transform child in g.tr.children.ToArray()) DestroyNow(child.gameObject, messages);
				foreach (Component c in g.components.ToArray())
					if (!(c is Transform)) DestroyComponent(c, messages);
				g.tr.Detach();
				g.tr.destroyed = g.destroyed = true;
				objects.Remove(g);
			}
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (obj is Component c) DestroyComponent(c, messages);
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool messages)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour b)
			{
				if (messages && b.awoken && c.gameObject.inScene)
				{
					if (b.enabledSelf && c.gameObject.activeInHierarchy) b.Message("OnDisable");
					b.Message("OnDestroy");
				}
				behaviours.Remove(b);
			}
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		public static void AddScene(string name, Action build) => scenes.Add((name, build));

		internal static void LoadLevel(string name)
		{
			if (!scenes.Exists(s => s.name == name))
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			else if (inFrame) pendingLevel = name;
			else Load(name);
		}

		// The level index sent with OnLevelWasLoaded is the scene's place in the order of AddScene calls.
		static void Load(string name)
		{
			foreach (GameObject g in objects.ToArray())
				if (g.tr.parentT == null && !g.asset) DestroyNow(g, true);
			int index = scenes.FindIndex(s => s.name == name);
			Time.timeSinceLevelLoad = 0f;
			Application.loadedLevelName = name;
			scenes[index].build();
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && b.gameObject.activeInHierarchy && b.gameObject.inScene) b.Send("OnLevelWasLoaded", index);
		}

		public static GameObject Prefab(string name) => new GameObject(name) { asset = true };

		public static void AddPrefab(string path, Object prefab) => Resources.prefabs[path] = prefab;

		public static void SetScreen(int width, int height)
		{
			Screen.w = width;
			Screen.h = height;
		}

		public static void Touch(TouchPhase phase, Vector2 screenPosition) =>
			Input.touches.Add(new Touch { phase = phase, position = screenPosition });

		public static void Key(KeyCode key, bool held, bool up)
		{
			if (held) Input.held.Add(key);
			if (up) Input.up.Add(key);
		}
	}
}
