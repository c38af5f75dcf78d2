/*
 * Engine stand-in for uGUI's layout components: a canvas scaler keeps its reference resolution and a
 * layout group its padding; neither lays anything out.
 */
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class CanvasScaler : UIBehaviour {
		public Vector2 referenceResolution = new Vector2(800, 600);
	}

	public abstract class LayoutGroup : UIBehaviour {
		public RectOffset padding = new RectOffset();
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup {
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup {
	}
}
