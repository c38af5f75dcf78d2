/*
 * A UI image that shows one sprite of a sprite atlas, chosen by its name.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Renrebex.UI {
	public class AtlasImage : MaskableGraphic {

		[SerializeField]
		private string CurrentSpriteName;

		public string SpriteName {
			get { return CurrentSpriteName; }
			set { CurrentSpriteName = value; }
		}
	}
}
