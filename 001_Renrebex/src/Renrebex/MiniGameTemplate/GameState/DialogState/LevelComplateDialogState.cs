/*
 * Handles the level-complete dialog. Close leads to the level tree, Next shows an interstitial and
 * re-enters the mini game state manager, and back or cancel are ignored.
 */
namespace Renrebex.MiniGameTemplate.GameState.DialogState {
	
	public class LevelComplateDialogState : CommonDialogState<Renrebex.MiniGameTemplate.UI.Controller.Dialog.LevelComplateDialogController> {

		public Renrebex.MiniGameTemplate.UI.Controller.Dialog.LevelComplateDialogController LevelComplateDialogController;

        public LevelComplateDialogState (MgtDialogStateManager stateManager) : base(stateManager) {}

        public override string DialogName
        {
            get { return "LevelComplateDialog"; }
        }

        public override void OnEnter(BaseDialogState previousState, object data)
        {
            base.OnEnter(previousState, data);
        }

        public override void OnExit(BaseDialogState nextState, object data)
        {
            // Unload Gui if we returning to root state
            UnloadGuiOnExit = (nextState == null);

            base.OnExit(nextState, data);
        }

        public override void OnAction(DialogAction dialogAction, object data)
        {
            switch (dialogAction)
            {
                // Leaves the dialog before asking the game state manager for the level tree.
                case DialogAction.Close:
                    ChangeState();
                    Main.Instance.GameStateManager.FireAction(GameAction.OpenLevelTree);
                    break;

                // Ignored, so the player has to pick Close or Next.
                case DialogAction.BackButton: // fall-through
                case DialogAction.Cancel:
                    break;

				// The dialog is left before the interstitial is requested and the mini game state
				// manager is entered.
				case DialogAction.Next:
					ChangeState();
					Main.Instance.AdManager.ShowInterstitial();
					Main.Instance.MiniGameStateManager.Enter();
                    break;

                default:
                    base.OnAction(dialogAction, data);
                    break;
            }
        }
    }
}
