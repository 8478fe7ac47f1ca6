// Stand-in for Unity's UnityEngine.Screen: the size the host set (Host.SetScreen, 1280 x 720 by default), sleepTimeout.
namespace UnityEngine
{
	public static class Screen
	{
		internal static int w = 1280, h = 720;

		public static int width => w;
		public static int height => h;
		public static int sleepTimeout { get; set; } = -2;
	}
}
