// Stand-in for Unity's UnityEngine.Handheld: vibrations are counted and movies recorded (nothing is felt or shown).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Handheld
	{
		public static int vibrations;
		public static readonly List<string> movies = new List<string>();

		public static void Vibrate() { vibrations++; }

		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			movies.Add(path);
			return true;
		}
	}
}
