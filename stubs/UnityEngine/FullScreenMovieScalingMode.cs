// Stand-in for Unity's UnityEngine.FullScreenMovieScalingMode.
namespace UnityEngine
{
	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }
}
