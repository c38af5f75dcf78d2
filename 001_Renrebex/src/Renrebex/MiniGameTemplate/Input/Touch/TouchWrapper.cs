using UnityEngine;

namespace Renrebex.MiniGameTemplate.Input.Touch {
	/// <summary>
	/// Generic Touch wrapper.
	/// </summary>
	public class TouchWrapper {
		
		private Vector3 position;
		
		public TouchWrapper (UnityEngine.Touch touch) {
			Phase = touch.phase;
			position = touch.position;
			FingerId = touch.fingerId;
			DeltaTime = touch.deltaTime;
		}
		
		public TouchWrapper (Vector3 position) {
			Position = position;
			Phase = TouchPhase.Began;
			DeltaTime = 0;
		}
		
		public TouchWrapper (Vector3 position, int fingerId) {
			Position = position;
			Phase = TouchPhase.Began;
			FingerId = fingerId;
			DeltaTime = 0;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Renrebex.MiniGameTemplate.Input.Touch.TouchWrapper"/> class.
		/// </summary>
		/// <param name="position">Position.</param>
		/// <param name="phase">Phase.</param>
		public TouchWrapper (Vector3 position, TouchPhase phase) {
			Position = position;
			Phase = phase;
			this.position = position;
			DeltaTime = 0;
		}

		public override string ToString ()
		{
			return string.Format ("[TouchWrapper: DeltaTime={0}, Priority={1}, FingerId={2}, Phase={3}, Position={4}]",
			                      DeltaTime, Priority, FingerId, Phase, Position);
		}

		//deltaTime duration of event in seconds
		public float DeltaTime {get; private set;}
		//TouchController priority
		public int Priority {get; set;}
		//finger identifier (on iOS and Android platforms it is 0 for first finger and then its incremented)
		public int FingerId {get; private set;}
		//Phase of touch - Began, Moved, Ended, Stationary, Canceled
		public TouchPhase Phase {get; set;}
		//Position wrapper with auto calculation calculates Phase based on previous position of Vector3
		public Vector3 Position { 
			get {return position;} 
			set {
				if(value.x == position.x && value.y == position.y) {
					Phase = TouchPhase.Stationary;
				} else {
					Phase = TouchPhase.Moved;
				}
				position = value;
			}
		}

	}

}
