/*
 * Blocking no-connection dialog. It registers with its dialog state, moves under the main GUI
 * dialog container while keeping its local layout values (false passed to SetParent), and binds
 * its single button to the Close action.
 */
using Renrebex.MiniGameTemplate.GameState.DialogState;
using UnityEngine;
using UnityEngine.UI;

namespace Renrebex.MiniGameTemplate.UI.Controller.Dialog
{
    public class NoInternetConnectionDialogController : BlockingDialogController
    {
        [SerializeField] private DialogActionButton CloseButton;
        
        protected override void Awake()
        {
            base.Awake();
            Main.Instance.DialogStateManager.NoInternetConnectionDialogState.NoInternetConnectionDialogController = this;

            transform.SetParent(MainSceneGuiController.Instance.DialogContainer.transform, false);
            CloseButton.RegisterClick(DialogAction.Close);
        }
    }
}
