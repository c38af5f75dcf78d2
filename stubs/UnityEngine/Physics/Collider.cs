/*
 * Engine stand-in for Unity's 3D Collider: its shape is the unit box of its transform (the cube from
 * -0.5 to 0.5 on each local axis, so position, rotation and scale place it), and Raycast tests a ray
 * against that box alone.
 */
namespace UnityEngine {
	public class Collider : Component {
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			Vector3 from = transform.InverseTransformPoint(ray.origin);
			Vector3 delta = transform.InverseTransformPoint(ray.origin + ray.direction) - from;
			float enter = 0, exit = maxDistance;
			if (!Slab(from.x, delta.x, 0.5f, ref enter, ref exit) || !Slab(from.y, delta.y, 0.5f, ref enter, ref exit)
				|| !Slab(from.z, delta.z, 0.5f, ref enter, ref exit)) {
				return false;
			}
			hitInfo.collider = this;
			hitInfo.distance = enter;
			return true;
		}

		// Narrows [enter, exit] to the part of the line from + t * delta that lies within half of 0 on
		// one axis; false when nothing is left.
		internal static bool Slab(float from, float delta, float half, ref float enter, ref float exit) {
			if (System.Math.Abs(delta) < 1e-8f) {
				return System.Math.Abs(from) <= half;
			}
			float t1 = (-half - from) / delta, t2 = (half - from) / delta;
			enter = Mathf.Max(enter, Mathf.Min(t1, t2));
			exit = Mathf.Min(exit, Mathf.Max(t1, t2));
			return enter <= exit;
		}
	}
}
