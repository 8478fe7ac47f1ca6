// Stand-in for Unity's UnityEngine.FullScreenMovieScalingMode.
namespace UnityEngine
{
	public enum FullScreenMovieScalingMode { AspectFill = 2 }
}
