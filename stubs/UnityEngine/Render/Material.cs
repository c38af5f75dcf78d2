/*
 * Engine stand-in for Unity's Material and Shader. A material keeps every property set on it by
 * property id (names go through Shader.PropertyToID), its keywords and its render queue, in immutable
 * collections so that a copy never shares changes with its source. A texture offset is kept in the
 * z and w of the texture's "_ST" vector, as shaders read it. Shader numbers property names and keeps
 * the global keywords.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace UnityEngine {
	public class Material : Object {
		private static readonly int ColorId = Shader.PropertyToID("_Color");

		private ImmutableDictionary<int, object> Values = ImmutableDictionary<int, object>.Empty;
		private ImmutableHashSet<string> Keywords = ImmutableHashSet<string>.Empty;

		public Shader shader;

		// -1 means the shader's own queue.
		public int renderQueue = -1;

		internal Material() {
		}

		public Material(Shader shader) {
			this.shader = shader;
		}

		public Material(Material source) {
			name = source.name;
			shader = source.shader;
			Values = source.Values;
			Keywords = source.Keywords;
			renderQueue = source.renderQueue;
		}

		// "_Color", white until set.
		public Color color { get { return Values.TryGetValue(ColorId, out object value) ? (Color)value : Color.white; } set { SetColor(ColorId, value); } }

		public string[] shaderKeywords { get { return Keywords.ToArray(); } }

		public void EnableKeyword(string keyword) { Keywords = Keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { Keywords = Keywords.Remove(keyword); }

		public float GetFloat(int nameID) { return Values.TryGetValue(nameID, out object value) ? (float)value : 0; }
		public void SetFloat(int nameID, float value) { Values = Values.SetItem(nameID, value); }
		public void SetColor(int nameID, Color value) { Values = Values.SetItem(nameID, value); }
		public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
		public void SetVector(int nameID, Vector4 value) { Values = Values.SetItem(nameID, value); }
		public void SetTexture(int nameID, Texture value) { Values = Values.SetItem(nameID, value); }
		public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }

		public void SetTextureOffset(string name, Vector2 value) {
			int id = Shader.PropertyToID(name + "_ST");
			Vector4 scaleAndOffset = Values.TryGetValue(id, out object old) ? (Vector4)old : new Vector4(1, 1, 0, 0);
			SetVector(id, new Vector4(scaleAndOffset.x, scaleAndOffset.y, value.x, value.y));
		}
	}

	public sealed class Shader : Object {
		private static readonly Dictionary<string, int> PropertyIds = new Dictionary<string, int>();

		// The same name always gives the same id.
		public static int PropertyToID(string name) {
			lock (PropertyIds) {
				if (!PropertyIds.TryGetValue(name, out int id)) {
					PropertyIds[name] = id = PropertyIds.Count + 1;
				}
				return id;
			}
		}

		public static Shader Find(string name) { return new Shader { name = name }; }

		// Global keywords only matter to rendering, which the stand-in does not do.
		public static void EnableKeyword(string keyword) { }
		public static void DisableKeyword(string keyword) { }
	}
}
