// Stand-in for Unity's UnityEngine.SpriteRenderer: keeps sprite and color; bounds are the sprite's scaled by the
// transform around its position.
namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		public override Bounds bounds
		{
			get
			{
				Vector3 p = transform.position, s = transform.lossyScale;
				if (!sprite)
					return new Bounds(p, Vector3.zero);
				Bounds b = sprite.bounds;
				Vector3 size = Vector3.Scale(b.size, s), c = Vector3.Scale(b.center, s);
				return new Bounds(p + c, new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)));
			}
		}
	}
}
