/*
 * Engine stand-in for Unity's Animator: plays nothing, but keeps the bool and trigger parameters set
 * on it (a trigger reads as a bool that stays set) and its playback speed.
 */
using System.Collections.Generic;

namespace UnityEngine {
	public class Animator : Behaviour {
		private readonly Dictionary<int, bool> Parameters = new Dictionary<int, bool>();

		public float speed { get; set; } = 1;

		public static int StringToHash(string name) { return name.GetHashCode(); }

		public bool GetBool(int id) { return Parameters.TryGetValue(id, out bool value) && value; }
		public void SetBool(int id, bool value) { Parameters[id] = value; }
		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetTrigger(string name) { SetBool(StringToHash(name), true); }
	}
}
