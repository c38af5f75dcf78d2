/*
 * Engine stand-in for Unity's Canvas, CanvasGroup and ICanvasRaycastFilter. A canvas group lets
 * pointer raycasts through while blocksRaycasts is set.
 */
namespace UnityEngine {
	public interface ICanvasRaycastFilter {
		bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera);
	}

	public sealed class Canvas : Behaviour {
	}

	public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter {
		public bool blocksRaycasts = true;

		public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) {
			return blocksRaycasts;
		}
	}
}
