/*
 * A progress bar: Value, from 0 to 1, is the share of the bar that ProgressImage fills, shown by
 * scaling the image's width.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Renrebex.UI {
	public class ProgressBarController : MonoBehaviour {

		[SerializeField]
		protected Image ProgressImage;

		[SerializeField]
		private float CurrentValue = 1;

		public virtual float Value {
			get { return CurrentValue; }
			set { CurrentValue = Mathf.Clamp01(value); }
		}

		#region Unity methods
		protected virtual void Awake() {
		}

		protected virtual void Update() {
			Vector3 scale = ProgressImage.transform.localScale;
			ProgressImage.transform.localScale = new Vector3(CurrentValue, scale.y, scale.z);
		}
		#endregion
	}
}
