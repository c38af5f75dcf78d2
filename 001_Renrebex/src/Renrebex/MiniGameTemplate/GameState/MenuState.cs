/*
 * Runs the main menu. On entry it closes a leftover exit-confirmation dialog, sets the remove-ads
 * button from user state, and subscribes to user-state and purchase events so the button follows
 * later changes. OnExit removes those subscriptions before the base exit runs. Menu actions lead
 * to preferences, gameplay or the level map, and any other action goes to the base state.
 */
using StateManagement;
using Renrebex.MiniGameTemplate.SceneState;
using UnityEngine;

namespace Renrebex.MiniGameTemplate.GameState
{
    public class MenuState : CommonRoomState
    {
        public MenuState(MgtGameStateManager stateManager) : base(stateManager)
        {
        }

        public MenuUIController MenuUIController { get; set; }

        public override string LevelName
        {
            get { return Level.Menu.Name; }
        }

        /// <summary>
        /// The scene state tied to this game state, taken from the scene state manager.
        /// </summary>
        public override BaseSceneState CorrespondingSceneState
        {
            get { return Main.Instance.SceneStateManager.MenuSceneState; }
        }

        public override void OnEnter(BaseGameState previousState, object data)
        {
            base.OnEnter(previousState, data);

            if (Main.Instance.DialogStateManager.CurrentState is DialogState.ExitConfirmationDialogState)
            {
                Main.Instance.DialogStateManager.CloseCurrentDialogIfPresent();
            }

            bool adsEnabled = Main.Instance.UserState.EnableAds;
            MenuUIController.EnableRemoveAdsButton(adsEnabled);

            Main.Instance.UserState.Changed += OnUserStateChanged;
            Main.Instance.IAPManager.PurchaseFinished += OnPurchaseFinished;
        }

        public override void OnExit(BaseGameState nextState, object data)
        {
            Main.Instance.IAPManager.PurchaseFinished -= OnPurchaseFinished;
            Main.Instance.UserState.Changed -= OnUserStateChanged;

            // Handlers are removed before the base exit, the reverse of OnEnter, where the base
            // runs first.
            base.OnExit(nextState, data);
        }

        private void OnPurchaseFinished(object sender, IAP.PurchaseFinishedEventArgs e)
        {
            // After any purchase finishes, the button is set from the stored ads flag rather than
            // from the purchase result.
            MenuUIController.EnableRemoveAdsButton(Main.Instance.UserState.EnableAds);
        }

        private void OnUserStateChanged(object sender, User.UserStateChangedEventArgs e)
        {
            if (e.Key == "discslide.enableAds")
            {
                // The value is cast to bool, so the enable-ads key must carry a bool.
                MenuUIController.EnableRemoveAdsButton((bool) e.Value);
            }
        }

        public override void OnAction(GameAction gameAction, object data)
        {
            switch (gameAction)
            {
                case GameAction.OpenPreferences:
                    ChangeState(GameStateManager.PreferencesState);
                    break;

                case GameAction.StartLevel:
                    // No data is passed, so the mini-game state leaves the current playing level
                    // unchanged.
                    ChangeState(Main.Instance.GameStateManager.MiniGameState);
                    break;

                case GameAction.OpenLevelTree:
                    ChangeState(GameStateManager.LevelTreeState);
                    break;
                case GameAction.DisableAds:
                    MenuUIController.EnableRemoveAdsButton(false);
                    break;
                default:
                    base.OnAction(gameAction, data);
                    break;
            }
        }

        public override BaseGameState OnPreEnter(BaseGameState previousState, object data)
        {
            // An interstitial is requested before the menu is entered.
            Main.Instance.AdManager.ShowInterstitial();
            return base.OnPreEnter(previousState, data);
        }
    }
}
