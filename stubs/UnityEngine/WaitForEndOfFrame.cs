// Stand-in for Unity's UnityEngine.WaitForEndOfFrame: a coroutine waits until the end of the frame.
namespace UnityEngine
{
	public sealed class WaitForEndOfFrame
	{
	}
}
