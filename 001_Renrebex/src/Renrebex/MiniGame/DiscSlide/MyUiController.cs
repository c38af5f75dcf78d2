/*
 * In-game HUD showing a moves progress bar with text and pulsing, an extra-moves popup, the level
 * number, a level-done bubble effect and a close button. The child controllers are initialized
 * here and then updated, paused and reset through this object's own lifecycle calls. Game events
 * call the matching public method, which refreshes the bar from PlayerController.MovesLeft against
 * LevelsController.CurrentLevelNrMoves. While the current tutorial level ignores moves, the bar
 * stays hidden and its refresh is skipped.
 */
using UnityEngine;
using Renrebex.UI;
using Renrebex.MiniGameTemplate;
using UnityEngine.UI;

namespace Renrebex.MiniGame.DiscSlide
{
    public class MyUiController : MiniGameObject
    {
        #region Components and prefabs
        [Header("Components and prefabs:")]
        [SerializeField]
        private MgtProgressBarController ProgressBar;
        [SerializeField]
        private ProgressBarPulsateController ProgressBarPulsate;
        [SerializeField]
        private Text ProgressBarMovesText;
        [SerializeField]
        public ExtraMovesController ExtraMovesController;
        [SerializeField]
        public LevelNumberController LevelNumberController;
        [SerializeField]
        public ParticleSystem LevelDoneBubblesPS;
        [SerializeField]
        public Camera UiCamera;
        [SerializeField]
        private AtlasImage CloseButton;

        /// <summary>
        /// Screens with a height-to-width ratio above this value get the move bar and close button
        /// shifted down.
        /// </summary>
        private const float AspectRatioIPhoneX = 2.1f;
        /// <summary>
        /// The shift is the share of the reference height outside this fraction, so 0.95 means 5%.
        /// </summary>
        private const float Fringe = 0.95f;
        [SerializeField]
        private RectTransform MoveBar;
        #endregion

        /// <summary>
        /// Taken from GameController at initialize. If it is missing, ShouldIgnoreMoves returns
        /// false.
        /// </summary>
        private TutorialController TutorialController;

		protected override void Awake()
        {
			base.Awake();
            
        }

        protected override void OnInitialize()
        {
            ProgressBarPulsate.Initialize();
            ExtraMovesController.Initialize();
            TutorialController = GameController.Instance.TutorialController;
            LevelNumberController.Initialize();
            var shape = LevelDoneBubblesPS.shape;
            // Sets the bubbles' emitter radius to the world X coordinate of the screen's right
            // edge as seen by UiCamera.
            shape.radius = UiCamera.ScreenToWorldPoint(Vector3.right * Screen.width).x;
            if (GameController.Instance.PlayerController.TutorialCompleted)
            {
                LevelNumberController.ShowCurrentLevel();
            }
        }

        private void SetMoveBar()
        {
            // For example, a 1125x2436 screen has a ratio of about 2.17, above 2.1. With a
            // reference height of 1920, both elements drop by 96 units. The offset is applied to
            // their current positions, so each call moves them further.
            float screenWidth = GetComponent<CanvasScaler>().referenceResolution.x;
            float screenHeight = GetComponent<CanvasScaler>().referenceResolution.y;
            int width = Screen.width;
            int height = Screen.height;

            float ratio = (float)height / (float)width;
            

            //MOVEBAR FOR IPHONE X
            if(ratio > AspectRatioIPhoneX)
            {

                float amount = screenHeight - (screenHeight * Fringe);

       
                RectTransform closeBtn = CloseButton.gameObject.GetComponent<RectTransform>();
                MoveBar.anchoredPosition = new Vector2(MoveBar.anchoredPosition.x, MoveBar.anchoredPosition.y - amount);
                closeBtn.anchoredPosition = new Vector2(closeBtn.anchoredPosition.x, closeBtn.anchoredPosition.y - amount);
            }
        }

        public override void OnReset()
        {
            ExtraMovesController.OnReset();
            SetMovesProgressBarVisible(true);
            UpdateMovesProgressBar();
            ProgressBarPulsate.OnReset();
            LevelNumberController.OnReset();
            LevelNumberController.Show();
            // Both branches enable the button, so before the tutorial is done it is hidden by
            // deactivating its object.
            if (GameController.Instance.PlayerController.TutorialCompleted)
            {
                SetCloseButtonVisible(true);
                CloseButton.enabled = true;
            }
            else
            {
                SetCloseButtonVisible(false);
                CloseButton.enabled = true;
            }
        }

        protected override void OnUpdate()
        {
            // Child controllers update even while paused, since the pause check comes after them.
            ExtraMovesController.CustomUpdate();
            ProgressBarPulsate.CustomUpdate();
            LevelNumberController.CustomUpdate();

            if (Paused)
            {
                return;
            }
        }

        public override void SetPaused(bool paused)
        {
            base.SetPaused(paused);
            ProgressBarPulsate.SetPaused(paused);
            ExtraMovesController.SetPaused(paused);

            LevelNumberController.SetPaused(paused);

            // The bar is hidden on every pause toggle. It is shown again only on resume, together
            // with the close button and level number.
            SetMovesProgressBarVisible(false);
            if (!paused)
            {
                CloseButton.enabled = true;
                SetMovesProgressBarVisible(true);
                LevelNumberController.Show();
            }
        }

        public void OnPogRelease()
        {
            UpdateMovesProgressBar();
            // Danger must be set after UpdateMovesProgressBar, because that method resets the
            // danger color to false.
            if (GameController.Instance.PlayerController.MovesLeft <= GameController.Instance.MovesProgressBarBlinkLastNMoves)
            {
                ProgressBarPulsate.RunVfx();
                SetMovesProgressBarDanger(true);
            }

            if(!GameController.Instance.PlayerController.TutorialCompleted)
            {
                ProgressBarPulsate.RunExtraMovesVfx();
            }
        }

        public void OnLevelDone()
        {
            if(GameController.Instance.PlayerController.TutorialCompleted)
            {
                // The level-done number animation plays only with the Animation transition or when
                // the playing level is 1 or below. That range includes -1.
                if (GameController.Instance.LevelTransitionType == LevelTransition.Animation
                || GameController.Instance.LevelsController.CurrentPlayingLevel <= 1)
                {
                    LevelNumberController.LevelDone();
                }
            }            

            LevelDoneBubblesPS.Play();
            SetMovesProgressBarVisible(false);
        }

        public void OnLevelUp()
        {
            SetMovesProgressBarVisible(true);
            UpdateMovesProgressBar();
            LevelNumberController.UpdateLevelText();
        }

        public void OnLevelDown()
        {
            UpdateMovesProgressBar();
            LevelNumberController.UpdateLevelText();
        }

        public void OnGameOver()
        {
            SetMovesProgressBarVisible(false);

            CloseButton.enabled = false;
            // Hides the level number over the same delay that game over uses.
            LevelNumberController.Hide(MiniGameController.Instance.GameOverDelay);

        }

        public void OnClose()
        {
            CloseButton.enabled = false;
            SetMovesProgressBarVisible(false);
            LevelNumberController.Hide(0f);
            Main.Instance.MiniGameStateManager.FireAction(Renrebex.MiniGame.State.GameState.MiniGameAction.Close);
        }

        public void UpdateMovesProgressBar()
        {
            if (ShouldIgnoreMoves())
            {
                return;
            }

            ProgressBarMovesText.text = GameController.Instance.PlayerController.MovesLeft.ToString();
            // For example, 5 moves left of 20 fills the bar to 0.25.
            float progress = (float)GameController.Instance.PlayerController.MovesLeft / (float)GameController.Instance.LevelsController.CurrentLevelNrMoves;
            ProgressBar.Value = progress;

            SetMovesProgressBarDanger(false);
        }

        public void SetMovesProgressBarVisible(bool visible)
        {
            bool ignoreMoves = ShouldIgnoreMoves();
            ProgressBar.gameObject.SetActive(visible && !ignoreMoves);
        }

        private void SetMovesProgressBarDanger(bool danger)
        {
            // Danger sets the color threshold to 1 and normal sets it to 0. ResetColor then
            // reapplies the color.
            ProgressBar.ColorThreshold = danger ? 1 : 0;
            ProgressBar.ResetColor();
        }

        public void SetCloseButtonVisible(bool visible)
        {
            CloseButton.gameObject.SetActive(visible);
        }

        public void AddExtraMoves(int moves, bool isCombo = true)
        {
            ExtraMovesController.ShowAddExtraMoves(moves, isCombo);
        }

        private bool ShouldIgnoreMoves()
        {
            // The Unity object check also treats a destroyed controller as absent.
            if(TutorialController)
            {
                bool shouldIgnore = !TutorialController.TutorialCompleted;
                // Moves are ignored only while the tutorial is incomplete. If there is a current
                // tutorial level, its IgnoreMoves must also be set.
                TutorialLevel current = TutorialController.GetCurrentTutorialLevel();
                if (current != null)
                {
                    shouldIgnore = shouldIgnore && current.IgnoreMoves;
                }
                return shouldIgnore;
            }
            return false;
            
        }
    }
}
