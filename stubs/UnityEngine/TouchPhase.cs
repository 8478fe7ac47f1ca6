// Stand-in for Unity's UnityEngine.TouchPhase: what a finger did this frame.
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Ended = 3
	}
}
