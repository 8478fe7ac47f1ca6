// Stand-in for Unity's UnityEngine.Bounds: an axis-aligned box (center and size).
namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 extents { get => size * 0.5f; set => size = value * 2f; }
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
	}
}
