// Stand-in for Unity's UnityEngine.CollisionDetectionMode2D: kept on the Rigidbody2D, not acted on.
namespace UnityEngine
{
	public enum CollisionDetectionMode2D
	{
		None = 0
	}
}
