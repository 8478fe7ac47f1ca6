// Stand-in for Unity's UnityEngine.Physics2D: point and circle queries, layers set apart, and the fixed step (bodies, trigger messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics2D
	{
		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
			if (ignore) ignored.Add(key); else ignored.Remove(key);
		}

		internal static void Reset()
		{
			gravity = new Vector2(0f, -9.81f);
			Physics.gravity = new Vector3(0f, -9.81f, 0f);
			ignored.Clear();
			touching.Clear();
		}

		// Enabled colliders on active scene objects, triggers included.
		static List<Collider2D> Colliders()
		{
			var found = new List<Collider2D>();
			foreach (GameObject g in Host.objects)
				if (g.activeInHierarchy && g.inScene)
					foreach (Component c in g.components)
						if (c is Collider2D col && col.enabled) found.Add(col);
			return found;
		}

		public static Collider2D OverlapPoint(Vector2 point)
		{
			Collider2D[] all = OverlapCircleAll(point, 0f);
			return all.Length > 0 ? all[0] : null;
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
		{
			return Colliders().FindAll(c =>
			{
				Bounds b = c.worldBounds;
				float dx = point.x - Math.Max(b.min.x, Math.Min(point.x, b.max.x));
				float dy = point.y - Math.Max(b.min.y, Math.Min(point.y, b.max.y));
				return dx * dx + dy * dy <= radius * radius;
			}).ToArray();
		}

		// Moves the bodies, then sends OnTriggerEnter2D / Stay2D / Exit2D to both sides of each pair that overlaps:
		// at least one a trigger, at least one with a Rigidbody2D (not the same one), layers not set apart.
		internal static void Step(float dt)
		{
			foreach (GameObject g in Host.objects.ToArray())
				if (g.activeInHierarchy && g.inScene)
					foreach (Component c in g.components.ToArray())
						if (c is Rigidbody2D body) body.Step(dt);
			List<Collider2D> all = Colliders();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((a.isTrigger || b.isTrigger) && (ra != null || rb != null) && ra != rb
						&& !ignored.Contains((Math.Min(a.gameObject.layer, b.gameObject.layer), Math.Max(a.gameObject.layer, b.gameObject.layer)))
						&& Overlap(a.worldBounds, b.worldBounds))
						now.Add((a, b));
				}
			HashSet<(Collider2D, Collider2D)> before = touching;
			touching = now;
			foreach (var p in now)
			{
				string message = before.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
				Notify(p.Item1, p.Item2, message);
				Notify(p.Item2, p.Item1, message);
			}
			foreach (var p in before)
				if (!now.Contains(p) && p.Item1 && p.Item2)
				{
					Notify(p.Item1, p.Item2, "OnTriggerExit2D");
					Notify(p.Item2, p.Item1, "OnTriggerExit2D");
				}
		}

		static bool Overlap(Bounds a, Bounds b) =>
			a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;

		// To the collider's object, and to its body's object when that is another one (a parent).
		static void Notify(Collider2D self, Collider2D other, string message)
		{
			Deliver(self.gameObject, message, other);
			Rigidbody2D body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject) Deliver(body.gameObject, message, other);
		}

		static void Deliver(GameObject g, string message, Collider2D other)
		{
			if (!g || !g.activeInHierarchy) return;
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed) b.Send(message, other);
		}
	}
}
