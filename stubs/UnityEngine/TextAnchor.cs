// Stand-in for Unity's UnityEngine.TextAnchor: where text is anchored.
namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft, UpperCenter, UpperRight, MiddleCenter = 4, MiddleRight
	}
}
