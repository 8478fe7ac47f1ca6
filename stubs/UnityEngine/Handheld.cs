// Stand-in for Unity's UnityEngine.Handheld: vibrations are counted (nothing is felt or shown).
namespace UnityEngine
{
	public static class Handheld
	{
		public static int vibrations;

		public static void Vibrate() { vibrations++; }

		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			return true;
		}
	}
}
