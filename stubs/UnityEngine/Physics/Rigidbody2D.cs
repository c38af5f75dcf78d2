/*
 * Engine stand-in for Unity's Rigidbody2D: keeps the body's velocities, damping and mass. There is no
 * simulation step, so a body moves only when code sets it; AddForce changes the velocity as one
 * fixed step of that force would.
 */
namespace UnityEngine {
	public sealed class Rigidbody2D : Component {
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public float mass { get; set; } = 1;

		public void AddForce(Vector2 force) {
			velocity += force / mass * Time.fixedDeltaTime;
		}
	}
}
