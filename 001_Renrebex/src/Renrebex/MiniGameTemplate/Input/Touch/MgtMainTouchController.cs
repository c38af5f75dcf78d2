using UnityEngine;
using System.Collections;

namespace Renrebex.MiniGameTemplate.Input.Touch {
	
	/// <summary>
	/// MGTable specific MainTouchController implementation, prepares pre-defined priorities for touch handling
	/// </summary>
	public class MgtMainTouchController : MainTouchController {

		// highest touch priority
		public const int PriorityDialog = 0;
		//BG of a dialog
		public const int PriorityDialogBackground = 1;
		//close button and top widgets, blocked if a dialog is displayed
		public const int PriorityTop = 2;
		// food scrollview - should take priority over touchable background
		public const int PriorityScrollView = 3;
		//secondary scrollview
		public const int PriorityScrollView2 = 4;
		//touchable gui priority
		public const int PriorityGui = 5;
		public const int PriorityKitchen = 6;
		public const int PriorityTouchableBackground = 7;
		public const int PriorityCharacter = 8;
		// lowest priority - fallback in case no other TouchController intercepts the events
		public const int PriorityBackground = 9;
		
		void Start () {
			//GUI
			Register(GUITouchController.Instance, PriorityGui);
			BlockTouches = true;
			StartCoroutine(UnblockTouchesAfterSplashHides());
		}
		
		IEnumerator UnblockTouchesAfterSplashHides () {
			//wait for splash gameobject to disappear
			while(GameObject.FindGameObjectWithTag("Startup") != null) {
				yield return null;
			}
			//one frame after it disappears, Unblock touches
			yield return null;
			BlockTouches = false;
		}

		/// <summary>
		/// Registers the touch controller in MgtMainTouchController.
		/// </summary>
		/// <returns><c>true</c>, if touch controller was registered, <c>false</c> otherwise.</returns>
		/// <param name="touchController">Touch controller to register.</param>
		/// <param name="priority">Priority for TouchControllers sorting ordering.</param>
		public static bool RegisterTouchController (TouchController touchController, int priority) {
			MgtMainTouchController mainController = Main.Instance.MainTouchController as MgtMainTouchController;
			return mainController.Register(touchController, priority);
		}
		
		public static void UnregisterTouchController (TouchController touchController) {
			if(Application.isPlaying) {
				MgtMainTouchController mainController = Main.Instance.MainTouchController as MgtMainTouchController;
				mainController.Unregister(touchController);
			}
		}
		
		public static void UnregisterTouchControllersWithPriorities (int[] priorities) {
			if(Application.isPlaying) {
				MgtMainTouchController mainController = Main.Instance.MainTouchController as MgtMainTouchController;
				mainController.UnregisterAllWithPriorities(priorities);
			}
		}		
	}
}
