// Stand-in for Unity's UnityEngine.Collider2D: a 2D collider (trigger flag, attached body, world box for overlaps).
using System;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }

		// The Rigidbody2D on this object or the nearest parent.
		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.gameObject.GetComponent<Rigidbody2D>() is Rigidbody2D body) return body;
				return null;
			}
		}

		internal virtual Vector2 localSize => Vector2.zero;

		// Around the position, scaled by the transform's scale (rotation is not taken into account).
		internal Bounds worldBounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector2 size = localSize;
				return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f));
			}
		}
	}
}
