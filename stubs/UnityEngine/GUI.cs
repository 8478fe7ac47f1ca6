// Stand-in for Unity's immediate-mode UnityEngine.GUI: there is no screen, so nothing is drawn and no button is pressed.
namespace UnityEngine
{
	public static class GUI
	{
		static GUISkin currentSkin;

		public static Color color = Color.white;

		public static GUISkin skin
		{
			get => currentSkin ?? (currentSkin = new GUISkin());
			set => currentSkin = value;
		}

		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Box(Rect position, string text) { }
		public static bool Button(Rect position, string text) => false;
	}
}
