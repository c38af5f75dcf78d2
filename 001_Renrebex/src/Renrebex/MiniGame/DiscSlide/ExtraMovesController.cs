/*
 * Runs the extra-moves award on screen. ShowAddExtraMoves shows the combo text and restarts a
 * timer. When the timer reaches ComboShowDelay, or on the next unpaused frame for a non-combo
 * award, AddExtraMoves shows the extra-moves text, which is eased toward the screen middle.
 * InMiddle then switches it to ease toward the moves bar, and OnBottom hides it and updates the
 * moves progress bar. Most methods return early when the GameObject's tag is "Escape".
 */
using UnityEngine;
using UnityEngine.UI;
using Renrebex.UI;

namespace Renrebex.MiniGame.DiscSlide
{
	public class ExtraMovesController : MiniGameObject
	{
		[SerializeField]
		private Text ExtraMovesText;
		[SerializeField]
		private Text ComboText;

		[SerializeField]
		private RectTransform CanvasRectTransform;
		[SerializeField]
		private Camera MainCamera;
		[SerializeField]
		private Camera GuiCamera;
		[SerializeField]
		private Animator ComboAnimator;
		[SerializeField]
		private Animator ExtraMovesAnimator;
		[SerializeField]
		private RectTransform MovesBarPosition;
		[SerializeField]
		private float ComboShowDelay = 1.0f;
		[SerializeField]
		private float MoveToMiddleSpeed;
		[SerializeField]
		private float MoveToBottomSpeed;
		[SerializeField]
		private ProgressBarPulsateController ProgressBarPulsateController;
		[SerializeField]
		private Localizer Localizer;
		[SerializeField]
		private string ExtraMovesLocalizerKey = string.Empty;

		private int NrExtraMoves;
		private Vector3 MiddlePosition;
		private float ComboShowTimer;
		private bool MoveToMiddle;
		private bool MoveToBottom;
		private bool IsCombo;


		protected override void OnUpdate()
		{
			if (Paused || tag == "Escape")
			{
				return;
			}

			// A timer equal to ComboShowDelay means nothing is pending. OnReset and AddExtraMoves
			// set it there, and only ShowAddExtraMoves sets it back to 0.
			if (ComboShowTimer < ComboShowDelay)
			{
				ComboShowTimer += Time.deltaTime;
				// A combo waits the full delay, for example 1.0 s, about 60 frames at 60 fps. A
				// non-combo award goes on at once.
				if (ComboShowTimer >= ComboShowDelay || !IsCombo) {
					ComboText.enabled = false;
					AddExtraMoves();
				}
			}

			if (MoveToMiddle)
			{
				// Each frame covers a fraction of the remaining distance, about 8% at speed 5 and
				// 60 fps. The text eases in and never lands exactly, so the next phase starts only
				// when InMiddle is called.
				ExtraMovesText.rectTransform.position = Vector3.Lerp(ExtraMovesText.rectTransform.position, MiddlePosition, Time.deltaTime * MoveToMiddleSpeed);
			}

			if (MoveToBottom)
			{
				ExtraMovesText.rectTransform.position = Vector3.Lerp(ExtraMovesText.rectTransform.position, MovesBarPosition.position, Time.deltaTime * MoveToBottomSpeed);
			}
		}


	
		public void InMiddle()
		{
			if (tag == "Escape")
			{
				return;
			}

			MoveToMiddle = false;
			MoveToBottom = true;
		}



		public void OnBottom()
		{
			if (tag == "Escape")
			{
				return;
			}

			MoveToBottom = false;
			ExtraMovesText.enabled = false;
			GameController.Instance.MyUiController.UpdateMovesProgressBar();
		}



		public void StartProgressBarPulse()
		{
			if (tag == "Escape")
			{
				return;
			}

			ProgressBarPulsateController.RunExtraMovesVfx();
		}



		protected override void OnInitialize()
		{
			if (tag == "Escape")
			{
				return;
			}

			// Set once at startup from the centre of the GUI camera's viewport. Later camera
			// changes are not picked up.
			MiddlePosition = GuiCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0));
		}



		public override void OnReset()
		{
			if (tag == "Escape")
			{
				return;
			}

			// Setting the timer to the delay stops OnUpdate from starting an award after a reset.
			ComboShowTimer = ComboShowDelay;
			ComboText.enabled = false;
			ExtraMovesText.enabled = false;
		}



		public override void SetPaused(bool paused)
		{
			base.SetPaused(paused);

			// OnUpdate also skips while paused, so the timer and movement stop. On resume the text
			// comes back only if it was still moving.
			if (paused) {
				ComboAnimator.speed = 0.0f;
				ExtraMovesAnimator.speed = 0.0f;
				ExtraMovesText.enabled = false;
				
			} else {
				ComboAnimator.speed = 1.0f;
				ExtraMovesAnimator.speed = 1.0f;
				if (MoveToBottom || MoveToMiddle) {
					ExtraMovesText.enabled = true;
				}
			}
		}



		public void ShowAddExtraMoves(int moves, bool isCombo)
		{
			// Calling this again before the timer ends replaces the move count and restarts the
			// wait.
			IsCombo = isCombo;
			NrExtraMoves = moves;

			ComboShowTimer = 0;
			ComboText.enabled = true;

			ComboAnimator.SetTrigger("Show");
		}



		private void AddExtraMoves()
		{
			SetExtraMovesPosition();
			ExtraMovesText.enabled = true;

			MoveToMiddle = true;
			Localizer.Localize(ExtraMovesLocalizerKey, NrExtraMoves);
			ExtraMovesAnimator.SetTrigger ("Show");
			IsCombo = true;
			// The timer goes back to idle, so each ShowAddExtraMoves call adds moves once.
			ComboShowTimer = ComboShowDelay;
		}



		private void SetComboPosition()
		{
			ComboText.rectTransform.anchoredPosition = GetExtraMovesPosition();
		}



		private void SetExtraMovesPosition()
		{
			if (tag == "Escape")
			{
				return;
			}

			// Starts the text at its anchor point before it eases toward the middle.
			ExtraMovesText.rectTransform.anchoredPosition = Vector3.zero;
		}



		/// <summary>
		/// Changes the last join point into canvas units measured from the centre. For example,
		/// viewport (0.75, 0.5) on a 1080x1920 canvas gives 0.75*1080-540 = 270 and 0.5*1920-960 =
		/// 0, so the result is (270, 0).
		/// </summary>
		private Vector2 GetExtraMovesPosition()
		{
			Vector3 worldPos = GameController.Instance.LastPogJoinPosition;	
			Vector2 viewPos = MainCamera.WorldToViewportPoint(worldPos);
			return new Vector2 (viewPos.x * CanvasRectTransform.sizeDelta.x - CanvasRectTransform.sizeDelta.x* 0.5f,
				viewPos.y * CanvasRectTransform.sizeDelta.y - CanvasRectTransform.sizeDelta.y * 0.5f);
		}
	}
}
