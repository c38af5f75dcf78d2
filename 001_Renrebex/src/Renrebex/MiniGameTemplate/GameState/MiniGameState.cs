/*
 * Wraps gameplay as a game state. Before entry it saves a level passed as an int and initialises
 * the mini-game state manager with the first mini-game and the coin-doubler purchase flag. Entry
 * and exit call that manager's Enter and Exit. Back or Close leads to the level map once the
 * tutorial is done, and otherwise to the menu.
 */
using Renrebex.MiniGame;
using Renrebex.MiniGame.DiscSlide;
using UnityEngine;

namespace Renrebex.MiniGameTemplate.GameState
{
    public class MiniGameState : BaseGameState
    {
        private MiniGameData LastMiniGameData;

        /// <summary>
        /// The game state that was current before gameplay, recorded on each entry.
        /// </summary>
        public BaseGameState PreviousState;

        public MiniGameState(MgtGameStateManager stateManager) : base(stateManager)
        {
        }

        public override string LevelName
        {
            // Taken from the last active MiniGameStateData instance rather than from
            // LastMiniGameData.
            get { return MiniGameStateData.LastActiveInstance.MiniGameData.LevelName; }
        }

        public override BaseGameState OnPreEnter(BaseGameState previousState, object data)
        {
            int level = -1;

            // Only an int counts as a level: data 3 sets and saves level 3, while null or other
            // data keeps the saved level.
            if (data is int)
            {
                level = (int) data;

                Main.Instance.LevelsManager.LevelsController.CurrentPlayingLevel = level;
                Main.Instance.LevelsManager.LevelsController.SaveCurrentPlayingLevel();
            }

            // Always the first list entry, whatever level was chosen.
            LastMiniGameData = MiniGamesList.MiniGames[0];

            Main.Instance.MiniGameStateManager.Init(LastMiniGameData,
                Main.Instance.PurchaseManager.IsCoinDoublerPackBought, false,
                false);
            // Returns this state, so pre-entry never redirects elsewhere.
            return this;
        }

        public override void OnEnter(BaseGameState previousState, object data)
        {
            PreviousState = previousState;
            Main.Instance.MiniGameStateManager.Enter();
        }

        public override void OnAction(GameAction gameAction, object data)
        {
            switch (gameAction)
            {
                case GameAction.Close:
                case GameAction.BackButton:
                {
                    bool tutorialDone = Main.Instance.UserState.TutorialDone;
                    BaseGameState nextState = tutorialDone
                        ? GameStateManager.LevelTreeState
                        : GameStateManager.MenuState;
                    ChangeState(nextState);
                    break;
                }
                case GameAction.OpenLevelTree:
                {
                    ChangeState(GameStateManager.LevelTreeState, data);
                    break;
                }
                case GameAction.OpenCompletedDialog:
                {
                    Main.Instance.DialogStateManager.OpenDialog(Main.Instance.DialogStateManager
                        .LevelComplateDialogState);
                    break;
                }
                case GameAction.OpenTestScene:
                {
                    ChangeState(GameStateManager.TestSceneState);
                    break;
                }
            }
        }

        public override void OnExit(BaseGameState nextState, object data)
        {
            Main.Instance.MiniGameStateManager.Exit();
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
        }
    }
}
