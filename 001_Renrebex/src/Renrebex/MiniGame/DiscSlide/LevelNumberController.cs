/*
 * Shows the level number and its label, or a tutorial caption until the tutorial is done, with
 * values read from GameController's LevelsController. Animator triggers play the start and
 * next-level animations. Hide can defer hiding through a countdown that OnUpdate advances only
 * while unpaused.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Renrebex.MiniGame.DiscSlide
{
	public class LevelNumberController : MiniGameObject
	{
		#region Inspector vars
		[SerializeField]
		private Text NewLevelText;
		[SerializeField]
		private Text NewLevelLabel;
		[SerializeField]
		private Text CurrentLevelText;
		[SerializeField]
		private Text CurrentLevelLabel;
		[SerializeField]
		private Text TutorialText;
		[SerializeField]
		private Animator LevelTextAnimator;
		[SerializeField]
		private Color[] LevelTextColors;
		#endregion

		private float HideLevelTimer;

		protected override void OnInitialize()
		{
			if (!GameController.Instance.PlayerController.TutorialCompleted)
			{
				CurrentLevelText.enabled = false;
				CurrentLevelLabel.enabled = false;
				TutorialText.enabled = true;
			}
			else
			{
				CurrentLevelText.text = GameController.Instance.LevelsController.CurrentUserLevel.ToString();
			}
		}

		public override void OnReset()
		{
			HideLevelTimer = 0F;

			UpdateLevelText();

			// The start animation plays only after the tutorial, when a level transition is set
			// and past the first level.
			if (GameController.Instance.PlayerController.TutorialCompleted &&
				GameController.Instance.LevelTransitionType != LevelTransition.NoTransition &&
				GameController.Instance.LevelsController.CurrentLevel > 1)
			{
				ShowCurrentLevel();
			}
		}

		protected override void OnUpdate()
		{
			if (Paused)
			{
				return;
			}
			UpdateHideLevelDelay();
		}

		public void Hide(float delay = 0F)
		{
			// A positive delay only arms the timer, which UpdateHideLevelDelay counts down; zero
			// or less hides at once.
			if (delay > 0F)
			{
				HideLevelTimer = delay;
			}
			else
			{
				hide();
			}
		}

		private void hide()
		{
			if (GameController.Instance.PlayerController.TutorialCompleted)
			{
				NewLevelText.enabled = false;
				NewLevelLabel.enabled = false;
				CurrentLevelText.enabled = false;
				CurrentLevelLabel.enabled = false;
			}
			else
			{
				TutorialText.enabled = false;
			}
		}

		public void Show()
		{
			if (GameController.Instance.PlayerController.TutorialCompleted)
			{
				NewLevelText.enabled = true;
				NewLevelLabel.enabled = true;
				CurrentLevelText.enabled = true;
				CurrentLevelLabel.enabled = true;
			}
			else
			{
				TutorialText.enabled = true;
			}
		}

		/// <summary>
		/// Pausing freezes the animator and hides the new-level text and label; unpausing
		/// re-enables both, whatever they showed before the pause.
		/// </summary>
		public override void SetPaused(bool paused) {
			base.SetPaused (paused);
			if (paused) {
				LevelTextAnimator.speed = 0F;
				NewLevelText.enabled = false;
				NewLevelLabel.enabled = false;
			}
			else {
				LevelTextAnimator.speed = 1F;
				NewLevelText.enabled = true;
				NewLevelLabel.enabled = true;
			}
		}

		public void LevelDone()
		{
			NewLevelText.text = GameController.Instance.LevelsController.CurrentUserLevel.ToString();
			LevelTextAnimator.SetTrigger("NextLevel");
		}

		public void ShowCurrentLevel()
		{
			NewLevelText.text = GameController.Instance.LevelsController.CurrentUserLevel.ToString();
			LevelTextAnimator.SetTrigger("StartLevel");
		}

		public void ChangeCurrentLevelText()
		{
			// Once the tutorial is completed, this swaps the tutorial caption for the level text a
			// single time; the number is updated in every case.
			if (GameController.Instance.PlayerController.TutorialCompleted)
			{
				if (TutorialText.enabled)
				{
					TutorialText.enabled = false;
					CurrentLevelText.enabled = true;
					CurrentLevelLabel.enabled = true;
				}
			}
			CurrentLevelText.text = GameController.Instance.LevelsController.CurrentUserLevel.ToString();
		}

		public void UpdateLevelText()
		{
			string currentLevel = GameController.Instance.LevelsController.CurrentUserLevel.ToString();
			CurrentLevelText.text = currentLevel;
			NewLevelText.text = currentLevel;
		}

		public void SetAppearance(int i)
		{
			// Wraps the index, so 5 colors and i=7 pick color 2. i must be non-negative, because
			// C#'s % keeps the dividend's sign, and an empty array throws.
			i %= LevelTextColors.Length;
			Color color = LevelTextColors[i];
			CurrentLevelLabel.color = color;
			CurrentLevelText.color = color;
		}

		private void UpdateHideLevelDelay()
		{
			if (HideLevelTimer > 0F)
			{
				// The timer shrinks by frame time, so hide runs on the first frame it reaches zero
				// or below.
				HideLevelTimer -= Time.deltaTime;
				if (HideLevelTimer <= 0F)
				{
					hide();
				}
			}
		}
	}
}
