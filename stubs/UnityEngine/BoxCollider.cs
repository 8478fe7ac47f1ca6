// Stand-in for Unity's UnityEngine.BoxCollider: a 3D box collider, only its size (no 3D physics).
namespace UnityEngine
{
	public class BoxCollider : Component
	{
		public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);
	}
}
