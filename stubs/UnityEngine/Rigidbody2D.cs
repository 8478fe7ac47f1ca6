// Stand-in for Unity's UnityEngine.Rigidbody2D: velocity, gravity and forces move the object each fixed step (no collisions).
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		internal Vector2 force;

		public Vector2 velocity { get; set; }
		public float gravityScale { get; set; } = 1f;
		public float mass { get; set; } = 1f;
		public CollisionDetectionMode2D collisionDetectionMode { get; set; }

		public Vector2 position
		{
			get => transform.position;
			set => transform.position = new Vector3(value.x, value.y, transform.position.z);
		}

		public void AddForce(Vector2 force) => this.force += force;

		/// <summary>
		/// Unlike Unity's Rigidbody2D, this step applies no drag and never rotates the body.
		/// </summary>
		internal void Step(float dt)
		{
			velocity += (Physics2D.gravity * gravityScale + force / mass) * dt;
			force = Vector2.zero;
			Vector3 p = transform.position;
			transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
		}
	}
}
