/*
 * Level-complete dialog. Awake registers it with its dialog state and binds Next to the Next
 * action and Close to Close. Destroy clears the state's reference to this controller so the state
 * stops reaching it.
 */
using Renrebex.MiniGameTemplate.GameState.DialogState;
using Renrebex.MiniGameTemplate.UI.Controller.Dialog;
using UnityEngine;

namespace  Renrebex.MiniGameTemplate.UI.Controller.Dialog
{
    public class LevelComplateDialogController : DialogController
    {
        [SerializeField] private DialogActionButton NextButton;
        [SerializeField] private DialogActionButton CloseButton;
        
        protected override void Awake()
        {
            base.Awake();
            Main.Instance.DialogStateManager.LevelComplateDialogState.LevelComplateDialogController = this;
            NextButton.RegisterClick(DialogAction.Next);
            CloseButton.RegisterClick(DialogAction.Close);
        }

        protected override void Start()
        {
            base.Start();
        }
        
        public void Destroy()
        {
            Main.Instance.DialogStateManager.LevelComplateDialogState.LevelComplateDialogController = null;
        }
    }
}
