/*
 * Connects the mini-game template's lifecycle to the DiscSlide GameController. Awake sets the
 * static Instance and initializes the GameController. Pause, resume, update, fixed update and
 * touch events are then forwarded to it. Starting the tutorial resets the game. GameOver schedules
 * the template's game over after GameOverDelay, and score and coins go to ScoreData.
 */
using UnityEngine;
using Renrebex.MiniGame.State;
using Renrebex.MiniGameTemplate.Input.Touch;
using Renrebex.MiniGameTemplate;

namespace Renrebex.MiniGame.DiscSlide
{
	public class MiniGameController : MgtMiniGameController
	{
		public static MiniGameController Instance = null;

		[SerializeField]
		private GameController GameController;

		[SerializeField]
		public float GameOverDelay;

		private bool ExitedByUser = false;

		protected override AudioClip BackgroudMusicAudioClip()
		{
			return GameController.SoundController.BackgroundMusic;
		}

		public override bool CanExtendGame
		{
			get
			{
				return false;
			}
		}

		#region Life cycle methods
		protected override void OnMonoAwake()
		{
			Instance = this;
			CanUpdateWhenPaused = true;
			GameController.Initialize();
		}

		protected override void OnMonoStart()
		{
		}

		protected override void OnGameTutorialStart()
		{
			Reset();
		}

		protected override void OnGameTutorialEnd()
		{

		}

		protected override void OnGamePause()
		{
			GameController.SetPaused(true);
		}

		protected override void OnGameResume()
		{
			GameController.SetPaused(false);
		}

		protected override void OnGameUpdate()
		{
			// The tutorial phase ends on the first game update after it begins.
			if (Instance.IsTutorialPhase)
			{
				Instance.TriggerEndTutorial();
			}
			GameController.CustomUpdate();
		}

		protected override void OnGameFixedUpdate()
		{
			GameController.CustomFixedUpdate();
		}
        #endregion

        protected override bool OnGameTouchEvent(TouchWrapper touch)
        {
			return GameController.TouchController.OnGameTouchEvent(touch);
		}

		public void GameOver()
		{
			ExitedByUser = false;
			TriggerGameOver(GameOverDelay);
		}

		protected override void OnGameOver()
		{
			base.OnGameOver();
		}

		public void AddScore(int score)
		{
			ScoreData.AddScore(score);
		}

		public void AddCoins(int coins)
		{
			ScoreData.AddCoins(coins);
		}

		public void PauseBackgroundMusic(bool paused)
		{
			if (paused)
			{
				PauseBackgroundMusic();
			}
			else
			{
				PlayBackgroundMusic(true);
			}
		}

		private void Reset()
		{
			ExitedByUser = true;
			GameController.OnReset();
		}

	}
}
