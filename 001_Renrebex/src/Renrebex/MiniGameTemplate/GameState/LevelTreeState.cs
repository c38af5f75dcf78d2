/*
 * Runs the level map screen. On entry it prepares the user's level data, fills the UI and syncs
 * the remove-ads button. It also subscribes to user-state, purchase and dialog events, all of
 * which OnExit removes. Screen actions toggle the info menu, open links when online, or start a
 * level. A clicked level waits half a second, counted down through OnUpdate, then checks energy
 * and either opens the out-of-energy dialog or moves to the mini-game state with the level data.
 * Touch input is off while a start is pending and comes back if energy blocks it.
 */
using Renrebex.MiniGame;
using Renrebex.MiniGameTemplate.GameState.DialogState;
using Renrebex.MiniGameTemplate.UI.LevelTree;
using Renrebex.MiniGameTemplate.UI.Scene;
using UnityEngine;

namespace Renrebex.MiniGameTemplate.GameState
{
    public class LevelTreeState : BaseGameState
    {
        /// <summary>
        /// Seconds left before a clicked level starts; zero or below means no start is pending.
        /// </summary>
        private float StartLevelTimer;
        /// <summary>
        /// Data of the level waiting to start, passed on to the mini-game state as entry data.
        /// </summary>
        private object StartLevelData;

        /// <summary>
        /// Click-to-start delay in seconds; at 60 frames per second 0.5 is about 30 frames.
        /// </summary>
        private float StartLevelDelay = 0.5f;

        public LevelTreeState(MgtGameStateManager stateManager) : base(stateManager)
        {
        }

        public override string LevelName
        {
            get { return Level.LevelTree.Name; }
        }

        public LevelTreeUiController UiController { get; set; }

        public MenuSelectionController MenuUiController { get; set; }
        private LevelUpData LevelUpData { get; set; }

        public override void OnEnter(BaseGameState previousState, object data)
        {
            base.OnEnter(previousState, data);

            // Defaults to true; only a bool passed as entry data overrides it.
            bool firstOpen = true;
            if (data is bool)
            {
                firstOpen = (bool) data;
            }

            LevelUpData = Main.Instance.LevelUpHelper.PrepareCurrentUserLevel(firstOpen);
            UiController.SetData(LevelUpData);

            // An exit-confirmation dialog still open on arrival is closed.
            if (Main.Instance.DialogStateManager.CurrentState is ExitConfirmationDialogState)
            {
                Main.Instance.DialogStateManager.CloseCurrentDialogIfPresent();
            }

            bool adsEnabled = Main.Instance.UserState.EnableAds;
            UiController.EnableRemoveAdsButton(adsEnabled);

            // These four subscriptions are removed in OnExit; entering twice without an exit in
            // between would attach each handler twice.
            Main.Instance.UserState.Changed += OnUserStateChanged;
            Main.Instance.IAPManager.PurchaseFinished += OnPurchaseFinished;

            Main.Instance.DialogStateManager.OnStateEnter += OnDialogStateEnter;
            Main.Instance.DialogStateManager.OnStateExit += OnDialogStateExit;

            // Arriving on the map resets the WasDialog flag that the dialog states set.
            Main.Instance.WasDialog = false;
            Main.Instance.SoundController.PlayLevelTreeBackgroundMusic(true);
            Main.Instance.RateAppHelper.ShowRateThisAppIfPossible();
        }

        public override void OnExit(BaseGameState nextState, object data)
        {
            Main.Instance.DialogStateManager.OnStateEnter -= OnDialogStateEnter;
            Main.Instance.DialogStateManager.OnStateExit -= OnDialogStateExit;

            Main.Instance.IAPManager.PurchaseFinished -= OnPurchaseFinished;
            Main.Instance.UserState.Changed -= OnUserStateChanged;

            Main.Instance.SoundController.PlayLevelTreeBackgroundMusic(false);
        }

        private void OnPurchaseFinished(object sender, IAP.PurchaseFinishedEventArgs e)
        {
            UiController.EnableRemoveAdsButton(Main.Instance.UserState.EnableAds);
        }

        /// <summary>
        /// Only the enable-ads key is handled; its value is cast to bool, so that key must carry a
        /// bool.
        /// </summary>
        private void OnUserStateChanged(object sender, User.UserStateChangedEventArgs e)
        {
            if (e.Key == "discslide.enableAds")
            {
                UiController.EnableRemoveAdsButton((bool) e.Value);
            }
        }

        public override void OnAction(GameAction gameAction, object data)
        {
            switch (gameAction)
            {
                case GameAction.Close:
                case GameAction.BackButton:
                {
                    // Back first closes an open info menu; otherwise it returns to the menu only
                    // in preview mode, and in every other case it does nothing.
                    if (MenuUiController != null && MenuUiController.MenuOpen)
                    {
                        MenuUiController.CloseMenu();
                    }
                    else if (LevelUpData.IsPreview)
                    {
                        ChangeState(Main.Instance.GameStateManager.MenuState);
                    }

                    break;
                }
                case GameAction.LevelTreeInfo:
                {
                    // The info action toggles the info menu open or closed.
                    if (MenuUiController.MenuOpen)
                    {
                        MenuUiController.CloseMenu();
                    }
                    else
                    {
                        MenuUiController.OpenMenu(MenuSelectionController.Content.Info);
                    }

                    break;
                }
                case GameAction.LevelTreeInfoEula:
                {
                    OpenUrlEula();
                    break;
                }
                case GameAction.LevelTreeInfoPrivacy:
                {
                    OpenUrlPrivacy();
                    break;
                }
                case GameAction.LevelTreeInfoRenrebex:
                {
                    OpenUrlRenrebex();
                    break;
                }
                case GameAction.LevelTreeInfoOthers:
                {
                    OpenUrlOthers();
                    break;
                }
                case GameAction.LevelButton:
                {
                    // A clicked level starts after the delay, while the StartLevel action below
                    // starts at once.
                    StartLevel(data, true);
                    break;
                }
                case GameAction.DisableAds:
                {
                    // Hides the remove-ads button directly, without waiting for the user-state
                    // change event.
                    UiController.EnableRemoveAdsButton(false);
                    break;
                }
                case GameAction.StartLevel:
                {
                    StartLevel(data, false);
                    break;
                }
            }
        }

        /// <summary>
        /// Not an override: the game state manager calls it every frame from its own OnUpdate,
        /// whichever state is current.
        /// </summary>
        public virtual void OnUpdate(float deltaTime)
        {
            StartLevelUpdate(deltaTime);
        }

        public override BaseGameState OnPreEnter(BaseGameState previousState, object data)
        {
            // An interstitial is requested each time the map is about to be entered.
            Main.Instance.AdManager.ShowInterstitial();
            return base.OnPreEnter(previousState, data);
        }

        public void OnDialogStateEnter(DialogState.BaseDialogState state, object data)
        {
            // The top panel is hidden when the enter event reports a null state, and the matching
            // exit event below shows it again.
            if (state == null)
            {
                UiController.SetTopPanelActive(false);
            }
        }

        public void OnDialogStateExit(DialogState.BaseDialogState state, object data)
        {
            if (state == null)
            {
                UiController.SetTopPanelActive(true);
            }
        }

        private void OpenUrlEula()
        {
            // Each link opens only when online; otherwise HasInternetConnection has already shown
            // the no-connection dialog.
            if (HasInternetConnection())
            {
                Application.OpenURL(MenuUiController.MenuContent.InfoMenu.EulaUrl);
            }
        }

        private void OpenUrlPrivacy()
        {
            if (HasInternetConnection())
            {
                Application.OpenURL(MenuUiController.MenuContent.InfoMenu.PrivacyUrl);
            }
        }

        private void OpenUrlRenrebex()
        {
            if (HasInternetConnection())
            {
                Application.OpenURL(MenuUiController.MenuContent.InfoMenu.RenrebexUrl);
            }
        }

        private void OpenUrlOthers()
        {
            if (HasInternetConnection())
            {
                Application.OpenURL(MenuUiController.MenuContent.InfoMenu.OthersUrl);
            }
        }

        /// <summary>
        /// Returns true when it opened the out-of-energy dialog, which tells the caller not to
        /// start the level.
        /// </summary>
        private bool TryOpenOutOfEnergyDialog()
        {
            if (Main.Instance.EnergyController.IsOutOfEnergy())
            {
                Main.Instance.DialogStateManager.OpenDialog(Main.Instance.DialogStateManager.OutOfEnergyDialogState);
                return true;
            }

            return false;
        }

        private bool HasInternetConnection()
        {
            bool isOnline = Main.Instance.O7VesselInterface.Application.IsOnline();
            if (!isOnline)
            {
                // Any open dialog is closed first so the no-connection dialog takes its place;
                // this state is passed as the dialog's entry data.
                Main.Instance.DialogStateManager.CloseCurrentDialogIfPresent();
                Main.Instance.DialogStateManager.OpenDialog(Main.Instance.DialogStateManager.NoInternetConnectionDialogState, this);
            }

            return isOnline;
        }

        private void StartLevel(object data, bool clicked)
        {
            // Touch stays off until the level starts or the energy check fails, so further clicks
            // cannot queue another start while the timer runs.
            UiController.SetTouchEnabled(false);
            StartLevelData = data;

            if (clicked)
            {
                Main.Instance.SoundController.PlayLevelTreeLevelClick();
                // Sets the countdown that StartLevelUpdate runs down each frame.
                StartLevelTimer = StartLevelDelay;
            }
            else
            {
                StartLevelAction();
            }
        }

        private void StartLevelAction()
        {
            // A true result means the out-of-energy dialog opened, so touch is re-enabled and the
            // map stays.
            bool outOfEnergyDialogOpened = TryOpenOutOfEnergyDialog();
            if (!outOfEnergyDialogOpened)
            {
                ChangeState(Main.Instance.GameStateManager.MiniGameState, StartLevelData);
            }
            else
            {
                UiController.SetTouchEnabled(true);
            }
        }

        private void StartLevelUpdate(float deltaTime)
        {
            // Example: with a timer of 0.5 and frames of 0.2 it goes 0.3, 0.1, then -0.1, which
            // starts the level once; the negative value then fails this check, so later frames do
            // nothing.
            if (StartLevelTimer > 0)
            {
                StartLevelTimer -= deltaTime;

                if (StartLevelTimer <= 0)
                {
                    StartLevelAction();
                }
            }
        }
    }
}
