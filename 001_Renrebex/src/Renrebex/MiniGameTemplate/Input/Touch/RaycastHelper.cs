using UnityEngine;
using System.Collections.Generic;

namespace Renrebex.MiniGameTemplate.Input.Touch {
	public class RaycastHelper {

		private static RaycastHit HitInfo = new RaycastHit();
		private static RaycastHit ClosestHitInfo = new RaycastHit();
		
		public static void ResetRaycasts () {
			HitInfo = new RaycastHit();
			ClosestHitInfo = new RaycastHit();
		}
		
		/// <summary>
		/// Gets the closest collider hit by a ray from the camera through the given screen position.
		/// </summary>
		/// <returns>The closest collider.</returns>
		/// <param name="colliders">Colliders.</param>
		/// <param name="position">Position, to test with colliders.</param>
		public static Collider getClosestCollider(Camera camera, List<Collider> colliders, Vector3 position) {
			Ray ray = camera.ScreenPointToRay(position);
			float distance = float.MaxValue;
			Collider closestCollider = null;
			for(int i=0;i < colliders.Count;i++) {
				Collider collider = colliders[i];
				if(collider != null) {
					if(collider.Raycast (ray, out HitInfo, distance)) {
						if(HitInfo.collider != null) {
							distance = HitInfo.distance;
							closestCollider = collider;
						}
					}
				}
			}
			return closestCollider;
		}
		

		/// <summary>
		/// Gets the closest collider by Z distance to camera, which is requred for DepthBasedTouchController implementation, 
		/// raycasting is not enough to search for closest on Z axis, so we have to further improve search with Z distance to camera.
		/// </summary>
		/// <returns>The closest collider by Z distance to camera.</returns>
		/// <param name="camera">Camera.</param>
		/// <param name="colliders">Colliders.</param>
		public static Collider getClosestColliderByZDistanceTOCamera (Camera camera, List<Collider> colliders) {
			float distance = float.MaxValue;
			Collider closestCollider = null;
			for(int i=0;i < colliders.Count;i++) {
				Collider collider = colliders[i];
				if(collider != null) {
					float distZ = Mathf.Abs(camera.transform.position.z - collider.transform.position.z);
					if(distZ < distance) {
						distance = distZ;
						closestCollider = collider;
					}
				}
			}
			return closestCollider;
		}

		/// <summary>
		/// Gets the closest collider return raycast hit.
		/// </summary>
		/// <returns>The closest collider return raycast hit.</returns>
		/// <param name="camera">Camera.</param>
		/// <param name="colliders">Colliders.</param>
		/// <param name="position">Position.</param>
		public static RaycastHit getClosestColliderReturnRaycastHit (Camera camera,
		                                                              List<Collider> colliders,
		                                                              Vector3 position) {
			Ray ray = camera.ScreenPointToRay(position);
			float distance = float.MaxValue;
			ClosestHitInfo = new RaycastHit();
			foreach(Collider collider in colliders) {
				if(collider != null) {
					if(collider.Raycast (ray, out HitInfo, distance)) {
						if(HitInfo.collider != null) {
							distance = HitInfo.distance;
							ClosestHitInfo = HitInfo;
						}
					}
				}
			}
			return ClosestHitInfo;
		}
	}
}
