using UnityEngine;
using System.Collections.Generic;
using System;

namespace Renrebex.MiniGameTemplate.Input.Touch {
	/// <summary>
	/// Core MiniGame middleware that receives event pipeline from Unity backend, and re-instantiate to Internal components and -game components .
	/// </summary>
	public class MainTouchController : MonoBehaviour {
		
		private class TouchControllerWrapper : IComparable<TouchControllerWrapper> {
			public int priority;
			public TouchController touchController;
			
			public int CompareTo (TouchControllerWrapper other)	{
				return priority - other.priority;
			}
			
			public bool Equals (TouchControllerWrapper tw) {
				if(tw == null) {
					return false;
				}
				return (tw.touchController == touchController);
			}
		}
		
		private const string Tag = "MainTouchController";
		public const int MaxNumOfTouchEvents = 10;
		public const int MaxNumOfMouseEvents = 3;
		public const int MaxNumOfInputEvents = 13;

		//stores previous event Input position state
		private Vector3 PreviousInputPosition;
		//stores sorted touch controllers
		private SortedDictionary<int, TouchControllerWrapper> TouchControllers = new SortedDictionary<int, TouchControllerWrapper>();
		private List<TouchWrapper> Touches = new List<TouchWrapper>(MaxNumOfInputEvents);
		
		//indicates that Touch Controllers should not receive any touches
		public bool BlockTouches {get; set;}
		//indicates that all touches are blocked after level load
		private bool BlockFirstTouches;
		
		//helper flag that indicates that cancel event is send to all registered TouhControllers (set on OnApplicationPause(true))
		private bool SendCancelEventOnNextUpdate;
		
		private bool[] IgnoreTouches = new bool[MaxNumOfInputEvents];
		
		private List<TouchWrapper> TestTouches;
		private bool testMode;
		public bool TestMode {
			get { return testMode; } 
			private set {
				TestTouches = new List<TouchWrapper>(MaxNumOfInputEvents);
				testMode = value;
			}
		}
			
		private const int MaxNumberOfTouchControllers = 10;
		private TouchControllerWrapper[] TouchControllersCopy = new TouchControllerWrapper[MaxNumberOfTouchControllers];
		private bool ClearUnityUIFlag;
		private bool UnityUIDialog;
		private bool MouseDown;
		/// <summary>
		/// Transforms mouse events to touch.
		/// </summary>
		public void TransformMouseEventsToTouch () {
			//handle mouse events
			for(int i = 0; i < MaxNumOfMouseEvents; i++) {
				int fingerID = MaxNumOfTouchEvents + i;
				if(UnityEngine.Input.GetMouseButton(i)) {
					if(UnityEngine.Input.GetMouseButtonDown(i)) {
						TouchWrapper t = new TouchWrapper(UnityEngine.Input.mousePosition, fingerID);
						t.Phase = TouchPhase.Began;
						MouseDown = true;
						PreviousInputPosition = UnityEngine.Input.mousePosition;
						Touches.Add(t);
						return;
					} else {
						if(MouseDown) {
							if(Vector3.Distance(PreviousInputPosition, UnityEngine.Input.mousePosition) > 0) {
								TouchWrapper t = new TouchWrapper(UnityEngine.Input.mousePosition, fingerID);
								t.Phase = TouchPhase.Moved;
								Touches.Add(t);
							} else {
								TouchWrapper t = new TouchWrapper(UnityEngine.Input.mousePosition, fingerID);
								t.Phase = TouchPhase.Stationary;
								Touches.Add(t);
							}
							PreviousInputPosition = UnityEngine.Input.mousePosition;
							return;
						}
					}
				} else if(UnityEngine.Input.GetMouseButtonUp(i)) {
					TouchWrapper t = new TouchWrapper(UnityEngine.Input.mousePosition, fingerID);
					t.Phase = TouchPhase.Ended;
					MouseDown = false;
					PreviousInputPosition = UnityEngine.Input.mousePosition;
					Touches.Add(t);
					return;
				}
			}
		}
		
		public void TransformTouchInputToGengericTouch () {
			//transform received unity touches to TouchWrapper
			for(int i = 0; i < UnityEngine.Input.touches.Length; i++) {
				UnityEngine.Touch t = UnityEngine.Input.touches[i];
				TouchWrapper touch = new TouchWrapper(t);
				Touches.Add(touch);
			}
		}
		
		void Update () {
			if(BlockTouches) {
				return;
			}

			if(SendCancelEventOnNextUpdate) {
				SendCancelEventOnNextUpdate = false;
				for(int i=0; i < Touches.Count; i++ ) {
					TouchWrapper touch = Touches[i];
					touch.Phase = TouchPhase.Canceled;
				}
				HandleTouches();
			}
			Touches.Clear();
			TransformTouchInputToGengericTouch();
			if(Touches.Count == 0) {
				TransformMouseEventsToTouch();
			}
			HandleTouches();
		}
		
		private void HandleTouches () {
			
			if(Touches.Count > 0) {
				//clear TouchControllersCopy to eliminate previous touch controller wrappers that are stored because of null parameters
				Array.Clear(TouchControllersCopy, 0, TouchControllersCopy.Length);
				//transform Dictionary of sorted (by registration priority) ToucController into array for subsequent handling
				TouchControllers.Values.CopyTo(TouchControllersCopy, 0);
				//all existing TouchControllers have reset all touches
				for(int i=0; i < TouchControllers.Count; i++ ) {
					TouchControllerWrapper touchControllerWrapper = TouchControllersCopy[i];
					touchControllerWrapper.touchController.ResetTouches();
				}
			}
			
			
			for(int i = 0; i < Touches.Count; i++) {
				TouchWrapper touch = Touches[i];
				//ignore invalid fingeIds we cannot process above maximum limit
				if(touch.FingerId >= MaxNumOfInputEvents) {
					continue;
				}
				//check if in IgnoreTouches is any flag true meaning such TouchController's touch cannot be processed
				if(touch.Phase == TouchPhase.Began) {
					IgnoreTouches[touch.FingerId] = false;
				}
				if(UnityUIDialog) {
					IgnoreTouches[touch.FingerId] = true;
				}
				if(BlockFirstTouches) {
					IgnoreTouches[touch.FingerId] = true;
					continue;
				} else {
					if(IgnoreTouches[touch.FingerId]) {
						continue;
					}
				}
				//clear TouchControllersCopy to eliminate previous touch controller wrappers that are stored because of null parameters
				Array.Clear(TouchControllersCopy, 0, TouchControllersCopy.Length);
				//transform Dictionary of sorted (by registration priority) ToucController into array for subsequent handling
				TouchControllers.Values.CopyTo(TouchControllersCopy, 0);
				//iterate throug sorted array of registered TouchControllers
				for(int j=0, count=TouchControllers.Count; j < count; j++) {
					TouchControllerWrapper touchControllerWrapper = TouchControllersCopy[j];
					touch.Priority = touchControllerWrapper.priority;					
					bool isConsumed = touchControllerWrapper.touchController.HandleTouch(touch);
					if(isConsumed) {
						break;
					}
				}
			}
			if(ClearUnityUIFlag) {
				UnityUIDialog = false;
				ClearUnityUIFlag = false;
			}
			BlockFirstTouches = false;
		}
		
		public void UnityUIDialogRegister() {
			UnityUIDialog = true;
		}
		
		public void UnityUIDialogUnregister() {
			ClearUnityUIFlag = true;
		}
		
		/// <summary>
		/// Registers the touch controller.
		/// </summary>
		/// <returns><c>true</c>, if touch controller was registered, <c>false</c> otherwise.</returns>
		/// <param name="touchController">Touch controller to register.</param>
		/// <param name="priority">Priority for ordering Touch Controllers. Dialog input is most important. Background input is to handle only the events that are left unprocessed.</param>
		public bool Register (TouchController touchController, int priority) {
			TouchControllerWrapper touchControllerWrapper = new TouchControllerWrapper();
			touchControllerWrapper.priority = priority;
			touchControllerWrapper.touchController = touchController;
			if (TouchControllers.ContainsKey (touchControllerWrapper.priority)) {
				//invalid priority
				return false;
			}
			if(TouchControllers.Count >= MaxNumberOfTouchControllers) {
				throw new System.InvalidProgramException("Too many touch controllers registered. MaxNumberOfTouchControllers can be increased to avoid this error!");
			}
			TouchControllers.Add(touchControllerWrapper.priority, touchControllerWrapper);
			return true;
		}
		
		/// <summary>
		/// Unregister specified TouchContrller.
		/// </summary>
		/// <param name="touchController">Touch controller.</param>
		public void Unregister (TouchController touchController) {
			bool isTwPresent = true;
			while(isTwPresent) {
				int keyToRemove = 0;
				isTwPresent = false;
				//find the TouchControllerWrapper to unregister, based on TouchController instance
				foreach(TouchControllerWrapper tw in TouchControllers.Values) {
					if(tw.touchController == touchController) {
						keyToRemove = tw.priority;
						isTwPresent = true;
						break;
					}
				}
				if(isTwPresent) {
					TouchControllers.Remove(keyToRemove);
				}
			}
		}
		
		/// <summary>
		/// Unregister all TouchContrllers with priorities in array.
		/// </summary>
		/// <param name="priority">Priorities of the touch controllers to unregister.</param>
		public void UnregisterAllWithPriorities (int[] priority) {
			for(int i=0; i < priority.Length;i++) {
				while(TouchControllers.Remove(priority[i])) {}
			}
		}
		
		private void OnLevelWasLoaded (int lvl) {
			BlockFirstTouches = true;
		}
		
		private void OnApplicationPause(bool paused) {
			if(paused) {
				//this flag will trigger touch cancelation on next update
				SendCancelEventOnNextUpdate = true;
			}
		}
		
		public void TriggerTouchForTest (TouchWrapper touchWrapper) {
			
		} 
		
		public void TriggerTouchesForTest (List<TouchWrapper> touchWrappers) {
			
		}
	}
}
