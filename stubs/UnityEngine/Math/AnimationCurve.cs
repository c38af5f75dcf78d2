/*
 * Engine stand-in for Unity's AnimationCurve and Keyframe: a curve through time/value keys, evaluated
 * by straight lines between neighbouring keys and held flat before the first and after the last.
 */
using System;

namespace UnityEngine {
	[Serializable]
	public struct Keyframe {
		public float time;
		public float value;

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	[Serializable]
	public class AnimationCurve {
		public Keyframe[] keys;

		public AnimationCurve() : this(new Keyframe[0]) {
		}

		public AnimationCurve(params Keyframe[] keys) {
			this.keys = (Keyframe[])keys.Clone();
			Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time));
		}

		public float Evaluate(float time) {
			if (keys.Length == 0) {
				return 0;
			}
			if (time <= keys[0].time) {
				return keys[0].value;
			}
			for (int i = 1; i < keys.Length; i++) {
				if (time <= keys[i].time) {
					Keyframe a = keys[i - 1], b = keys[i];
					return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
				}
			}
			return keys[keys.Length - 1].value;
		}
	}
}
