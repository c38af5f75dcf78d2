/*
 * Engine stand-in for Unity's Renderer and MeshRenderer: a visibility flag and the material. Reading
 * material gives the renderer its own copy of the shared material the first time (an empty material
 * when it has none), so changes made through it touch this renderer alone.
 */
namespace UnityEngine {
	public class Renderer : Component {
		public bool enabled = true;

		private Material Current;

		// A clone shares the material and makes its own copy when it first reads material.
		[System.NonSerialized]
		private bool OwnsCurrent;

		public Material sharedMaterial {
			get { return Current; }
			set { Current = value; OwnsCurrent = false; }
		}

		public Material material {
			get {
				if (!OwnsCurrent) {
					Current = Current == null ? new Material() : new Material(Current);
					OwnsCurrent = true;
				}
				return Current;
			}
			set { Current = value; OwnsCurrent = true; }
		}
	}

	public class MeshRenderer : Renderer {
	}
}
