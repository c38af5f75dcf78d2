/*
 * Shows the no-connection dialog and closes it on Close, Back or Cancel. Entry data may be a
 * MenuUIController or a CallbackOnNoInternetConnectionDialogClose delegate. Only the delegate is
 * invoked, and only on Close. The dialog's GUI is unloaded on exit only when no other dialog state
 * follows.
 */
using System;
using Renrebex.MiniGameTemplate.UI.Controller.Dialog;
using UnityEngine;

namespace Renrebex.MiniGameTemplate.GameState.DialogState
{
    public class NoInternetConnectionDialogState : CommonDialogState<NoInternetConnectionDialogController>
    {
        private MenuUIController MenuUIController;
        private CallbackOnNoInternetConnectionDialogClose OnCloseCollback;

        public NoInternetConnectionDialogState(MgtDialogStateManager stateManager) : base(stateManager)
        {
        }

        public override String DialogName
        {
            get { return "NoInternetConnectionDialog"; }
        }

        public NoInternetConnectionDialogController NoInternetConnectionDialogController { get; set; }

        public override void OnEnter(BaseDialogState previousState, System.Object data)
        {
            // When the dialog is already shown, the controller and callback stored on the first
            // entry are kept.
            bool dialogAlreadyOpened = Dialog != null;
            base.OnEnter(previousState, data);

            if (dialogAlreadyOpened)
            {
                return;
            }

            MenuUIController = data as MenuUIController;

            if (data != null)
            {
                // Null data keeps the callback from an earlier opening; non-null data of another
                // type resets it to null.
                OnCloseCollback = data as CallbackOnNoInternetConnectionDialogClose;
            }
        }

        public override void OnExit(BaseDialogState nextState, object data)
        {
            // Moving to another dialog state keeps this GUI loaded; closing to no state unloads
            // it.
            UnloadGuiOnExit = nextState == null;
            base.OnExit(nextState, data);
        }

        public override void OnAction(DialogAction dialogAction, object data)
        {
            switch (dialogAction)
            {
                case DialogAction.Close:
                    // ChangeState(null) is called before the callback runs.
                    ChangeState(null);
                    if (OnCloseCollback != null)
                    {
                        OnCloseCollback();
                    }

                    break;
                // Back and Cancel close without invoking the callback.
                case DialogAction.BackButton:
                case DialogAction.Cancel:
                    ChangeState(null);
                    break;
                default:
                    base.OnAction(dialogAction, data);
                    break;
            }
        }
    }
}
