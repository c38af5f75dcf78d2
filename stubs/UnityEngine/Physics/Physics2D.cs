/*
 * Engine stand-in for Unity's Physics2D, Collision2D, RaycastHit2D and LayerMask. RaycastAll finds the
 * live circle and box colliders that a segment passes through, or that contain the origin when the
 * direction has no 2D length, nearest first. Collision ignores are kept; nothing simulates them.
 */
using System.Collections.Generic;

namespace UnityEngine {
	public struct RaycastHit2D {
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public class Collision2D {
		// Stand-in only: lets a host raise OnCollisionEnter2D/OnCollisionExit2D with the other collider.
		public Collision2D(Collider2D collider) { this.collider = collider; }

		public Collider2D collider { get; private set; }
		public Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct LayerMask {
		// The engine's built-in layers, then the project's own (Layers.cs).
		private static readonly Dictionary<string, int> Layers = new Dictionary<string, int> {
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
			{ "GUI", 8 }, { "Wall", 9 }, { "Pog", 10 }, { "PogTouch", 11 }, { "Pickup", 12 }
		};

		public static int NameToLayer(string layerName) {
			return Layers.TryGetValue(layerName, out int layer) ? layer : -1;
		}
	}

	public static class Physics2D {
		// Nothing collides in the stand-in, so there is nothing to ignore.
		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true) {
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) {
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) {
			Vector2 delta = direction.normalized * distance;
			var hits = new List<RaycastHit2D>();
			foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>()) {
				if (!collider.isActiveAndEnabled) {
					continue;
				}
				Vector2 from = collider.transform.InverseTransformPoint(origin);
				float t = collider.Enter(from, (Vector2)collider.transform.InverseTransformPoint(origin + delta) - from);
				if (t >= 0) {
					hits.Add(new RaycastHit2D { collider = collider, point = origin + delta * t, distance = distance * t });
				}
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
	}
}
