// Stand-in for Unity's UnityEngine.BoxCollider2D: a box collider; AddComponent gives it the size of the object's sprite.
namespace UnityEngine
{
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);

		internal override Vector2 localSize => size;

		internal override void Added()
		{
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			if (sr != null && sr.sprite != null) size = sr.sprite.bounds.size;
		}
	}
}
