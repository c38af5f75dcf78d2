/*
 * Dialog shown when a purchase cannot be made. Awake registers it with its dialog state and binds
 * OK to the Close action. Destroy clears the state's reference to this controller.
 */
using Renrebex.MiniGameTemplate.GameState.DialogState;
using Renrebex.MiniGameTemplate.UI.Controller.Dialog;
using UnityEngine;
using UnityEngine.UI;

namespace Renrebex.MiniGameTemplate.UI.Controller.Dialog
{
    public class PurchaseUnavailableDialogController : DialogController
    {
        [SerializeField] private DialogActionButton OkButton;

        protected override void Awake()
        {
            base.Awake();
            Main.Instance.DialogStateManager.PurchaseUnavailableDialogState.PurchaseUnavailableDialogController = this;
            OkButton.RegisterClick(DialogAction.Close);
        }

        protected override void Start()
        {
            base.Start();
        }

        public void Destroy()
        {
            Main.Instance.DialogStateManager.PurchaseUnavailableDialogState.PurchaseUnavailableDialogController = null;
        }
    }
}
