/*
 * Shows a reward notification banner and closes it on any dismiss action. When the entry data is
 * RewardData it is handed to the banner's controller after the base entry runs. AutoClear returns
 * true for this state.
 */
using System;
using Renrebex.MiniGameTemplate.UI.Controller.Dialog;
using UnityEngine;

namespace Renrebex.MiniGameTemplate.GameState.DialogState.Rewards
{
    public class RewardDialogState : CommonDialogState<DialogController>
    {
        public RewardDialogState(MgtDialogStateManager stateManager) : base(stateManager)
        {
        }

        public override String DialogName
        {
            get { return "NotificationBanner"; }
        }

        public override bool AutoClear()
        {
            return true;
        }

        public override void OnEnter(BaseDialogState previousState, System.Object data)
        {
            base.OnEnter(previousState, data);
            // Runs after base.OnEnter because it reads the Dialog component.
            SetUpGeneralRewardGui(data);
        }

        private void SetUpGeneralRewardGui(System.Object data)
        {
            NotificationBannerUIController notificationBanner = Dialog.GetComponent<NotificationBannerUIController>();

            // Null or any other data type leaves the banner untouched.
            if (data is RewardData)
            {
                notificationBanner.RewardData(data as RewardData);
            }
        }

        public override void OnAction(DialogAction dialogAction, object data)
        {
            switch (dialogAction)
            {
                case DialogAction.BackButton:
                case DialogAction.Confirm:
                case DialogAction.Cancel:
                case DialogAction.Close:
                    // All four dismiss actions close the dialog by changing to no state.
                    ChangeState(null);
                    break;
                default:
                    // Any other action is a hard error rather than being passed to a base handler.
                    throw new NotImplementedException("Unimplemented DialogAction Action triggered: " +
                                                      dialogAction + " on " + this);
            }
        }
    }
}
