/*
 * A timed sequence of Duration seconds. Its parameters, found by name, carry a vector and a list of
 * components for the sequence to work with. Play runs it from the start or from where it stopped,
 * looping unless told otherwise, and Stop halts it. While it runs, each event whose time is passed
 * sends its message to this object's components, as animation events do.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Renrebex.Sequencer {
	public class SequencerSequence : MonoBehaviour {

		[Serializable]
		public class Parameter {
			public string Name;
			public Vector4 Vector;
			public List<Component> Components = new List<Component>();
		}

		[Serializable]
		public class SequenceEvent {
			public float Time;
			public string MethodName;
		}

		[SerializeField]
		private float Duration = 1;
		[SerializeField]
		private List<Parameter> Parameters = new List<Parameter>();
		[SerializeField]
		private List<SequenceEvent> Events = new List<SequenceEvent>();

		private float Elapsed;
		private bool Playing;
		private bool Loop;

		public int FindParameterIndex(string name) {
			return Parameters.FindIndex(parameter => parameter.Name == name);
		}

		public void SetVectorParameter(int index, Vector4 value) {
			Parameters[index].Vector = value;
		}

		public void ClearListComponents(int index) {
			Parameters[index].Components.Clear();
		}

		public void AddComponentToParameter(int index, Component component) {
			Parameters[index].Components.Add(component);
		}

		public void Play(bool fromStart, bool loop = true) {
			if (fromStart) {
				Elapsed = 0;
			}
			Loop = loop;
			Playing = true;
		}

		public void Stop() {
			Playing = false;
		}

		#region Unity methods
		private void Update() {
			if (!Playing) {
				return;
			}

			float previous = Elapsed;
			Elapsed += Time.deltaTime;

			foreach (SequenceEvent sequenceEvent in Events) {
				if (sequenceEvent.Time >= previous && sequenceEvent.Time < Elapsed) {
					SendMessage(sequenceEvent.MethodName);
				}
			}

			if (Elapsed >= Duration) {
				if (Loop) {
					Elapsed -= Duration;
				} else {
					Elapsed = Duration;
					Playing = false;
				}
			}
		}
		#endregion
	}
}
