/*
 * Turns named shader keywords on or off in three scopes: on one material, on the shared materials
 * of every renderer under a GameObject, or globally for all shaders. The two SetLighting overloads
 * pass seven flags to the per-keyword setters, and each setter goes through SetKeyword. The
 * keyword strings have to match the ones the shader declares.
 */
namespace Renrebex.MyTalkingHank.Rendering {
	using UnityEngine;

	public static class Shader42Helper {
		
		// Sets the lighting
		public static void SetLighting(Material material, bool diffuse, bool specular, bool rim, bool sh,
		                               bool lightingGlobal, bool shGlobal, bool desaturateGlobal) {
			SetLightingDiffuseEnabled(material, diffuse);
			SetLightingSpecularEnabled(material, specular);
			SetLightingRimEnabled(material, rim);
			SetLightingSHEnabled(material, sh);
			
			SetLightingGlobalEnabled(material, lightingGlobal);
			SetLightingSHGlobalEnabled(material, shGlobal);
			SetDesaturationGlobalEnabled(material, desaturateGlobal);
		}
		
		// Sets the lighting for a gameObject by searching for renderers in its children
		public static void SetLighting(GameObject gameObject, bool diffuse, bool specular, bool rim, bool sh,
		                               bool lightingGlobal, bool shGlobal, bool desaturateGlobal) {
			if (gameObject != null) {
				// GetComponentsInChildren without arguments includes the GameObject's own renderer
				// but skips inactive children, so disabled parts keep their old keywords.
				Renderer[] rendererArray = gameObject.GetComponentsInChildren<Renderer>();
				for (int i = 0; i < rendererArray.Length; i++) {
					// sharedMaterial is the asset used by every renderer that shares it, so all of
					// them change. Only the first material slot of each renderer is touched.
					SetLighting(rendererArray[i].sharedMaterial, diffuse, specular, rim, sh, 
					            lightingGlobal, shGlobal, desaturateGlobal);
				}
			}
		}
		
		// Enables or disables keywords
		public static void SetLightingDiffuseEnabled(Material material, bool enabled) {
			SetKeyword(material, "_LIGHTINGDIFFUSE", enabled);
		}
		
		/// <summary>
		/// Only callers of this method toggle the tint keyword; neither SetLighting overload sets
		/// it.
		/// </summary>
		public static void SetTintColorEnabled(Material material, bool enabled) {
			SetKeyword(material, "_COLOR", enabled);
		}
		
		public static void SetLightingSpecularEnabled(Material material, bool enabled) {
			SetKeyword(material, "_LIGHTINGSPECULAR", enabled);
		}
		
		public static void SetLightingRimEnabled(Material material, bool enabled) {
			SetKeyword(material, "_LIGHTINGRIM", enabled);
		}
		
		public static void SetLightingSHEnabled(Material material, bool enabled) {
			SetKeyword(material, "_LIGHTINGSH", enabled);
		}
		
		public static void SetLightingGlobalEnabled(Material material, bool enabled) {
			SetKeyword(material, "_LIGHTINGGLOBAL", enabled);
		}
		
		public static void SetLightingSHGlobalEnabled(Material material, bool enabled) {
			SetKeyword(material, "_GLOBALSH", enabled);
		}
		
		public static void SetDesaturationGlobalEnabled(Material material, bool enabled) {
			SetKeyword(material, "_DESATURATEGLOBAL", enabled);
		}
		
		// Enables/disables keyword at the material level
		public static void SetKeyword(Material material, string keyword, bool state) {
			if (state) {
				material.EnableKeyword(keyword);
			}
			else {
				material.DisableKeyword(keyword);
			}
		}
		
		// Enables/disables keywords at the global level
		public static void SetGlobalKeyword(string keyword, bool state) {
			if (state) {
				// Global keywords apply to every shader at once and are kept apart from the
				// per-material keywords that SetKeyword changes.
				Shader.EnableKeyword(keyword);	
			}
			else {
				Shader.DisableKeyword(keyword);	
			}
		}
		
		// Checks if a keyword is enabled
		public static bool IsShaderKeywordSet(Material material, string keyword) {
			// Looks only in the material's own keyword list, with an exact, case-sensitive match,
			// so a keyword enabled only globally reads as unset.
			return System.Array.IndexOf(material.shaderKeywords, keyword) > -1;
		}
	}
}
