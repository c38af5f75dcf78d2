/*
 * Dialog for buying ad removal. Awake registers it with the IAP dialog state and binds Close to
 * Close and Buy to Confirm. UpdateText fills the buy label with the remove-ads price from the IAP
 * manager. Destroy releases the state's reference to this controller.
 */
using Renrebex.MiniGameTemplate.GameState.DialogState;
using Renrebex.MiniGameTemplate.UI.Controller.Dialog;
using UnityEngine;
using UnityEngine.UI;

namespace Renrebex.MiniGameTemplate.UI.Controller.Dialog
{
    public class IAPDialogController : DialogController
    {
        [SerializeField] private DialogActionButton CloseButton;
        [SerializeField] private DialogActionButton BuyButton;
        [SerializeField] private Text BuyButtonText;

        protected override void Awake()
        {
            base.Awake();
            Main.Instance.DialogStateManager.IAPDialogState.IAPDialogController = this;
            CloseButton.RegisterClick(DialogAction.Close);
            BuyButton.RegisterClick(DialogAction.Confirm);
        }

        protected override void Start()
        {
            base.Start();
        }

        public void UpdateText()
        {
            BuyButtonText.text = Main.Instance.IAPManager.GetRemoveAdsPrice();
        }

        public void Destroy()
        {
            // After this call the dialog state no longer points at this controller.
            Main.Instance.DialogStateManager.IAPDialogState.IAPDialogController = null;
        }
    }
}
