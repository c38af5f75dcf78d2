/*
 * Runs the blocking game-over dialog. In Awake it registers with the game-over dialog state, moves
 * under the main GUI dialog container, binds Restart and Exit to dialog actions, shifts the
 * content on wide screens, starts the restart-button animation and initializes the energy display.
 * Start hides the level-reached elements while the tutorial is unfinished, then shows the user's
 * current level. Other code can call ScheduleScreenUpdate to ask for a refresh, which the next
 * Update applies. Every frame, Update also pins the Content panel's top edge.
 */
using System.Collections;
using Renrebex.MiniGame.DiscSlide;
using Renrebex.MiniGameTemplate.GameState.DialogState;
using Renrebex.MiniGameTemplate.UI.Controller.Dialog;
using Renrebex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Renrebex.MiniGameTemplate.UI.Controller.Dialog
{
    public class GameOverDialogController : BlockingDialogController
    {
        private const string IosLeaderboardIcon = "gameCenterButton_ios_UI_TEX";
        private const string GamepadLeaderboardIcon = "gameCenterButton_android_UI_TEX";
        private const string AmazonLeaderboardIcon = "gameCenterButton_amazon_UI_TEX";
        private const string FriendPanelPath = "UI/MiniGame/FriendPanel";

        [HeaderAttribute("Components")]
        [SerializeField] private EnergyUiController EnergyUiController;
        [SerializeField] private DialogActionButton RestartButton;
        [SerializeField] private Animator RestarButtonAnimator;
        [SerializeField] private AtlasInt LevelNumber;
        [SerializeField] private EnergyCellController HeartController;
        [SerializeField] private DialogActionButton ExitButton;
        [SerializeField] private AtlasImage FirstLevelNumber;
        [SerializeField] private AtlasImage LevelNumberShine;
        [SerializeField] private Text LevelReachedText;
        [SerializeField] private ParticleSystem ParticleSystem;
        [SerializeField] private RectTransform ContentPanel;
        [HeaderAttribute("VFX parameters")]
        [SerializeField] private float LifeLostDelay = 1f;

        public RectTransform Content;
        public bool PlayLifeLost = false;

        /// <summary>
        /// Raised by ScheduleScreenUpdate and read in Update, so a refresh runs on a frame of the
        /// main loop rather than inside the caller.
        /// </summary>
        private bool ScheduleUpdate = false;
        
        /// <summary>
        /// Height-to-width threshold. Screens whose height/width ratio is below this value get
        /// their content panel shifted up.
        /// </summary>
        private const float AspectRatio = 1.4f;
        /// <summary>
        /// Fraction of the reference height that stays unshifted. The shift is (1 - 0.87) of the
        /// canvas reference height.
        /// </summary>
        private const float AspectRatioOffset = 0.87f;

        protected override void Awake()
        {
            base.Awake();

            // The dialog state reaches this instance through this reference, so it is set as soon
            // as the object wakes.
            Main.Instance.DialogStateManager.GameOverDialogState.GameOverDialogController = this;

            // Passing false keeps the dialog's local layout values instead of preserving its world
            // position under the new parent.
            transform.SetParent(MainSceneGuiController.Instance.DialogContainer.transform, false);
            RestartButton.RegisterClick(DialogAction.Restart);
            ExitButton.RegisterClick(DialogAction.Close);
            // Runs after the reparenting because it looks up a CanvasScaler among the ancestors,
            // and those ancestors come from the dialog container.
            OffsetContentPanel();
            
            RestarButtonAnimator.SetBool("Play", true);
            
            EnergyUiController.Initialize();
        }

        protected override void Start()
        {
            base.Start();
            
            // Before the tutorial is completed, the first-level number, its shine and the
            // level-reached text stay hidden.
            if (!GameController.Instance.TutorialController.TutorialCompleted)
            {
                FirstLevelNumber.enabled = false;
                LevelNumberShine.enabled = false;
                LevelReachedText.enabled = false;
            }
            
            // The level is written once here without waiting for a scheduled update.
            UpdateGameOverScreen();
        }

        private void Update()
        {
            if (ScheduleUpdate)
            {
                UpdateGameOverScreen();
            }

            // Each frame forces the top offset to 0, and also sets offsetMax.x to 0. It writes
            // only when the y value differs, to avoid redundant layout changes.
            const float maxTopOffset = 0f;
            if (Content.offsetMax.y != maxTopOffset)
            {
                Content.offsetMax = new Vector2(0f, maxTopOffset);
            }
        }

        public void SetOutOfEnergy(bool outOfEnergy)
        {
            
        }

        public void ScheduleScreenUpdate()
        {
            ScheduleUpdate = true;
        }

        private void UpdateGameOverScreen()
        {
            // Clearing the flag first means one request produces exactly one refresh.
            ScheduleUpdate = false;

            LevelNumber.Number = GameController.Instance.LevelsController.CurrentUserLevel;
        }

        private void UpdateButtonSize(Button button, float width)
        {
            // Changes only the width of the button's image rect and keeps its current anchors.
            var buttonRect = button.image.rectTransform;
            buttonRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
        }

        private void OffsetContentPanel()
        {
            if (ContentPanel == null)
            {
                return;
            }
            
            // Uses the reference height of the nearest CanvasScaler on this object or its parents.
            var referenceResolutionY = GetComponentInParent<CanvasScaler>().referenceResolution.y;
            // The Screen Size / Device Resolution
            int screenHorizontalResolution = Screen.width;
            int screenVerticalResolution = Screen.height;
            // Example: a 1080x1920 screen gives 1.78, which is above 1.4, so there is no shift. A
            // 1536x2048 screen gives 1.33, so the panel moves.
            var aspectRatio = (float) screenVerticalResolution / screenHorizontalResolution;
            
            // Device Aspect Ratio is LESS than the threshold Aspect Ratio
            if (AspectRatio > aspectRatio)
            {
                // Example: with a reference height of 1920, yOffset = 1920 - 1670.4 = 249.6 units
                // upward.
                var yOffset = referenceResolutionY - referenceResolutionY * AspectRatioOffset;
                // Adds to the current position, so each call shifts the panel further. Awake calls
                // this method once.
                ContentPanel.anchoredPosition = new Vector2(ContentPanel.anchoredPosition.x, ContentPanel.anchoredPosition.y + yOffset);
            }
        }
        
        private string GetLeaderboardIconSprite()
        {
            return GamepadLeaderboardIcon;
        }

        private void LifeLost()
        {
            // Clears the energy controller's life-lost flag before the delayed animation starts.
            Main.Instance.EnergyController.LifeLost = false;
            StartCoroutine(LifeLostCoroutine(LifeLostDelay));
        }
        
        private IEnumerator LifeLostCoroutine(float waitTime)
        {
            // WaitForSeconds uses scaled time, so a paused time scale holds the heart animation
            // back.
            yield return new WaitForSeconds(waitTime);
            HeartController.LifeLost();
        }
    }
}
