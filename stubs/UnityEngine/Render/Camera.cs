/*
 * Engine stand-in for Unity's Camera. Every camera projects orthographically: it looks along its
 * transform's forward axis and sees orthographicSize world units above and below its centre, across
 * the screen's aspect. The conversions between screen pixels, viewport fractions and world points
 * follow from that; z is the distance in front of the camera.
 */
namespace UnityEngine {
	public sealed class Camera : Behaviour {
		public float orthographicSize = 5;
		public RenderTexture targetTexture;

		// The first active, enabled camera tagged "MainCamera", else the first active, enabled one.
		public static Camera main {
			get {
				Camera first = null;
				foreach (Camera camera in FindObjectsOfType<Camera>()) {
					if (camera.isActiveAndEnabled) {
						if (camera.tag == "MainCamera") {
							return camera;
						}
						first = first ?? camera;
					}
				}
				return first;
			}
		}

		private Vector2 ViewSize { get { return new Vector2(2 * orthographicSize * Screen.width / Screen.height, 2 * orthographicSize); } }

		public Vector3 ViewportToWorldPoint(Vector3 position) {
			Vector2 size = ViewSize;
			return transform.position + transform.rotation * new Vector3((position.x - 0.5f) * size.x, (position.y - 0.5f) * size.y, position.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 position) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 size = ViewSize;
			return new Vector3(local.x / size.x + 0.5f, local.y / size.y + 0.5f, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
		}

		// Starts on the camera's plane, under the given pixel, and runs along the view direction.
		public Ray ScreenPointToRay(Vector3 position) {
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), transform.rotation * Vector3.forward);
		}
	}
}
