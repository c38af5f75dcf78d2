/*
 * Engine stand-in for Unity's Ray and RaycastHit: a ray with a unit direction, and what a 3D raycast
 * hit (the collider and how far along the ray).
 */
namespace UnityEngine {
	public struct Ray {
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit {
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
	}
}
