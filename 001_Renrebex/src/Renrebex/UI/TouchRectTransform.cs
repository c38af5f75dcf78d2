/*
 * Provides an invisible UI graphic that draws no mesh but still catches touches, accepting every
 * raycast point while the component is active and enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Renrebex.UI {
	[AddComponentMenu("UI/TouchRectTransform", 55)]
	public class TouchRectTransform : MaskableGraphic, ICanvasRaycastFilter {
		#region Unity methods
		protected override void OnPopulateMesh(VertexHelper vh) {
			vh.Clear();
		}
		#endregion

		#region ICanvasRaycastFilter implementation

		public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) {
			return isActiveAndEnabled;
		}
		
		#endregion		
	}
}
