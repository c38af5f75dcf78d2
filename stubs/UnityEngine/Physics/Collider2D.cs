/*
 * Engine stand-in for Unity's 2D colliders. Circle and box shapes sit at offset in their transform's
 * local space (so the transform's position, rotation and scale place them) and answer whether a
 * segment enters them; the polygon is kept as a type the game enables and disables.
 */
namespace UnityEngine {
	public class Collider2D : Behaviour {
		public bool isTrigger;
		public Vector2 offset;

		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		// Where, as a fraction of delta, the local-space segment from + t * delta (t in [0, 1]) first
		// touches the shape: 0 when from is inside, -1 when it misses.
		internal virtual float Enter(Vector2 from, Vector2 delta) {
			return -1;
		}
	}

	public sealed class CircleCollider2D : Collider2D {
		public float radius = 0.5f;

		internal override float Enter(Vector2 from, Vector2 delta) {
			from -= offset;
			float a = delta.sqrMagnitude, b = 2 * (from.x * delta.x + from.y * delta.y), c = from.sqrMagnitude - radius * radius;
			if (c <= 0) {
				return 0;
			}
			float discriminant = b * b - 4 * a * c;
			if (a < 1e-12f || discriminant < 0) {
				return -1;
			}
			float t = (-b - (float)System.Math.Sqrt(discriminant)) / (2 * a);
			return t >= 0 && t <= 1 ? t : -1;
		}
	}

	public sealed class BoxCollider2D : Collider2D {
		public Vector2 size = Vector2.one;

		internal override float Enter(Vector2 from, Vector2 delta) {
			from -= offset;
			float enter = 0, exit = 1;
			return Collider.Slab(from.x, delta.x, size.x / 2, ref enter, ref exit)
				&& Collider.Slab(from.y, delta.y, size.y / 2, ref enter, ref exit) ? enter : -1;
		}
	}

	public sealed class PolygonCollider2D : Collider2D {
	}
}
