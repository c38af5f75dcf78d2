/*
 * Base for dialog states that all use the same transparent touch-blocker dialog with a plain
 * DialogController, so subclasses only add behaviour.
 */
using Renrebex.MiniGameTemplate.UI.Controller.Dialog;
using UnityEngine;

namespace Renrebex.MiniGameTemplate.GameState.DialogState
{
    public abstract class TouchBlockingDialogState : CommonDialogState<DialogController>
    {
        public TouchBlockingDialogState(MgtDialogStateManager stateManager) : base(stateManager)
        {
        }

        public override string DialogName
        {
            get { return "TransparentTouchBlocker"; }
        }
    }
}
