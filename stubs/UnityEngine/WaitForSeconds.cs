// Stand-in for Unity's UnityEngine.WaitForSeconds: a coroutine waits that many seconds of game time.
namespace UnityEngine
{
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
