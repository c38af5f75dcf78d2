/*
 * Engine stand-in for Unity's ParticleSystem: draws nothing, but keeps whether it plays or is paused,
 * how many particles were emitted, and the module settings the game changes (start colour, shape
 * radius). The modules are views onto their system, so setting a copy changes the system.
 */
namespace UnityEngine {
	public sealed class ParticleSystem : Component {
		private MinMaxGradient StartColor = new MinMaxGradient(Color.white);
		private float ShapeRadius = 1;

		public bool isPlaying { get; private set; }
		public bool isPaused { get; private set; }
		public int particleCount { get; private set; }

		public MainModule main { get { return new MainModule(this); } }
		public ShapeModule shape { get { return new ShapeModule(this); } }

		public void Play() { isPlaying = true; isPaused = false; }
		public void Stop() { isPlaying = false; isPaused = false; }
		public void Pause() { isPlaying = false; isPaused = true; }
		public void Emit(int count) { particleCount += count; }

		public struct MainModule {
			private readonly ParticleSystem System;

			internal MainModule(ParticleSystem system) { System = system; }

			public MinMaxGradient startColor { get { return System.StartColor; } set { System.StartColor = value; } }
		}

		public struct ShapeModule {
			private readonly ParticleSystem System;

			internal ShapeModule(ParticleSystem system) { System = system; }

			public float radius { get { return System.ShapeRadius; } set { System.ShapeRadius = value; } }
		}

		public struct MinMaxGradient {
			public Color color;

			public MinMaxGradient(Color color) { this.color = color; }

			public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
		}
	}
}
