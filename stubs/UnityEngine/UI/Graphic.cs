/*
 * Engine stand-in for uGUI's graphics: Graphic keeps its colour (white until set) and its material (a
 * plain material of its own until one is set) and builds no mesh; Image, RawImage and Text keep the
 * sprite, texture or string they show.
 */
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public abstract class Graphic : UIBehaviour {
		private Color CurrentColor = Color.white;
		private Material CurrentMaterial;

		public virtual Color color { get { return CurrentColor; } set { CurrentColor = value; } }

		public virtual Material material {
			get {
				if (CurrentMaterial == null) {
					CurrentMaterial = new Material();
				}
				return CurrentMaterial;
			}
			set { CurrentMaterial = value; }
		}

		public virtual Material materialForRendering { get { return material; } }

		public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }

		protected virtual void OnPopulateMesh(VertexHelper vh) {
			vh.Clear();
		}
	}

	public abstract class MaskableGraphic : Graphic {
	}

	public class Image : MaskableGraphic {
		public Sprite sprite;
	}

	public class RawImage : MaskableGraphic {
		public Texture texture;
	}

	public class Text : MaskableGraphic {
		private string CurrentText = "";

		public virtual string text { get { return CurrentText; } set { CurrentText = value; } }
	}

	public class VertexHelper {
		public void Clear() {
		}
	}
}
