/*
 * Engine stand-in for Unity's texture and asset types: textures know their size (an image loaded
 * into a Texture2D keeps its bytes, nothing is decoded), a render texture is created at once, and
 * sprites, audio clips and text meshes are kept only as references.
 */
namespace UnityEngine {
	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public sealed class Texture2D : Texture {
		private byte[] ImageData;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}

		public bool LoadImage(byte[] data) {
			ImageData = data;
			return true;
		}
	}

	public class RenderTexture : Texture {
		public RenderTexture(int width, int height, int depth) {
			this.width = width;
			this.height = height;
		}

		public bool Create() {
			return true;
		}
	}

	public sealed class Sprite : Object {
	}

	public sealed class AudioClip : Object {
	}

	public sealed class TextMesh : Component {
	}
}
