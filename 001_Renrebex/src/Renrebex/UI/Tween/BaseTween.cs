/*
 * Base of the UI tweens. StartAnimation runs the tween over Duration seconds: In takes its progress
 * from 0 to 1, Out from 1 back to 0. Each frame hands the progress to UpdateProgress, which a
 * subclass applies to what it animates.
 */
using UnityEngine;

namespace Renrebex.UI.Tween {
	public abstract class BaseTween : MonoBehaviour {

		public enum Type {
			In,
			Out
		}

		[SerializeField]
		private float Duration = 1;

		private Type Direction;
		private float Elapsed;
		private bool Animating;

		public virtual void StartAnimation(Type type) {
			Direction = type;
			Elapsed = 0;
			Animating = true;
			UpdateProgress(type == Type.In ? 0 : 1);
		}

		public abstract void UpdateProgress(float progress);

		#region Unity methods
		private void Update() {
			if (!Animating) {
				return;
			}

			Elapsed += Time.deltaTime;
			float progress = Mathf.Clamp01(Elapsed / Duration);
			Animating = progress < 1;
			UpdateProgress(Direction == Type.In ? progress : 1 - progress);
		}
		#endregion
	}
}
