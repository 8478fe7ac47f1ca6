// Stand-in for Unity's UnityEngine.Input: the touches and keys the host set for this frame (Host.Touch/Key).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly List<Touch> touches = new List<Touch>();
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		internal static Vector3 mouse;
		internal static bool mouseDown, mouseUp;

		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];
		public static Vector3 mousePosition => mouse;
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);

		// After each frame; the mouse position stays.
		internal static void Clear()
		{
			touches.Clear();
			held.Clear();
			up.Clear();
			mouseDown = mouseUp = false;
		}
	}
}
