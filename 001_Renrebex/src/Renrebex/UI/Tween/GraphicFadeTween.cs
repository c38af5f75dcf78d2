/*
 * Fades a UI graphic by scaling its material's alpha with the tween progress, working on a private
 * material copy created when the animation first starts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Renrebex.UI.Tween {
	public class GraphicFadeTween : BaseTween {
		[SerializeField] private Graphic Image;

		private Material Material;
		
		private Color InitialColor;
		
		public override void StartAnimation(Type type) {
			if (Material == null) {
				Material = UnityEngine.Object.Instantiate(Image.material);
				Image.material = Material;
				InitialColor = Material.color;
			}
			
			base.StartAnimation(type);
		}
		
		public override void UpdateProgress(float progress) {
			// Example: an initial alpha of 0.8 at progress 0.5 gives 0.4.
			Material.SetColor("_Color", new Color(InitialColor.r, InitialColor.g, InitialColor.b, InitialColor.a * progress));
		}
	}
}
