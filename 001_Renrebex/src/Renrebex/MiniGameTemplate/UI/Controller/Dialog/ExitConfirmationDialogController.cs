/*
 * Exit confirmation dialog with a continue panel and a confirm panel. Awake registers this
 * controller with the exit-confirmation dialog state and binds each button to a dialog action.
 * ChangePanel swaps which panel is visible.
 */
using Renrebex.MiniGameTemplate.GameState;
using Renrebex.MiniGameTemplate.GameState.DialogState;
using UnityEngine;

namespace Renrebex.MiniGameTemplate.UI.Controller.Dialog
{
    public class ExitConfirmationDialogController : DialogController
    {
        [SerializeField]
        private DialogActionButton ContinueButton;

        [SerializeField]
        private DialogActionButton QuitButton;

        [SerializeField]
        private DialogActionButton CloseButton;
        
        [SerializeField]
        private DialogActionButton NoConfirmButton;
        
        [SerializeField]
        private DialogActionButton YesConfirmButton;
        
        [SerializeField]
        private DialogActionButton CloseConfirmButton;

        [SerializeField]
        private GameObject ContinuePanel;
        
        [SerializeField]
        private GameObject ExitPanel;

        private bool active;


        protected override void Awake()
        {
            base.Awake();

            Main.Instance.DialogStateManager.ExitConfirmationDialogState.ExitConfirmationDialogController = this;

            // Quit moves on to the next step and Continue cancels; on the confirm panel, No and
            // its close button go back and Yes confirms.
            QuitButton.RegisterClick(DialogAction.Next);
            ContinueButton.RegisterClick(DialogAction.Cancel);
            CloseButton.RegisterClick(DialogAction.Close);

            NoConfirmButton.RegisterClick(DialogAction.Previous);
            YesConfirmButton.RegisterClick(DialogAction.Confirm);
            CloseConfirmButton.RegisterClick(DialogAction.Previous);
        }

        protected override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Only clears the dialog state's reference to this controller; it is a plain method, not a
        /// Unity destroy callback.
        /// </summary>
        public void Destroy()
        {
            Main.Instance.DialogStateManager.ExitConfirmationDialogState.ExitConfirmationDialogController = null;
        }
        
        /// <summary>
        /// active starts false, so the first call hides ContinuePanel and shows ExitPanel, and the
        /// second call reverses that.
        /// </summary>
        public void ChangePanel()
        {
            ContinuePanel.SetActive(active);            
            active = !active;   
            ExitPanel.SetActive(active);
        }
    }
}
