// Stand-in for Unity's UnityEngine.GUIStyle: a GUI look; only its font size is kept.
namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize;
	}
}
