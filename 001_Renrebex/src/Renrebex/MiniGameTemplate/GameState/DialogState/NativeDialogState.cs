/*
 * Represents a native dialog. It remembers the dialog it interrupted, with that dialog's data, and
 * closes back to it once a close is triggered by app resume or a native cancel. The close is
 * retried from OnUpdate until it succeeds.
 */
namespace Renrebex.MiniGameTemplate.GameState.DialogState {

    using Renrebex.Util;

    public class NativeDialogState : TouchBlockingDialogState {

		const string Tag = "NativeDialogState";

		protected bool TriggerClose;

		private BaseDialogState ReturnToState;

		private System.Object ReturnData;

		protected bool CanceledByNative;

		public NativeDialogState(MgtDialogStateManager stateManager) : base(stateManager) {}
		
		public override void OnEnter (BaseDialogState previousState, System.Object data) {
			base.OnEnter(previousState, data);

			ReturnToState = previousState;
			ReturnData = data;
			CanceledByNative = false;
        }
        
		// Override default OnAction used in DialogState
		public override void OnAction (DialogAction dialogAction, System.Object data) {

			switch (dialogAction) {

				case DialogAction.BackButton:
					// Block Back button triggering on native dialog states
					// Native dialogs return response on cancel/ok button click
					break;

				default:
					// Every action other than back throws, so only OnCancel and OnAppResume can
					// end this state.
					throw new System.InvalidOperationException("Invalid DialogAction Action triggered: " + dialogAction + " on " + this);
			}
		}

		public override void OnExit (BaseDialogState nextState, System.Object data) {
			base.OnExit(nextState, data);

			ReturnToState = null;
			ReturnData = null;
		}

		public override void OnUpdate () {
			
			// The flag is cleared only when ChangeState succeeds, so a refused change is retried
			// on the next update.
			if (TriggerClose) {
				// Return to last dialog state if any
				TriggerClose = !ChangeState(ReturnToState, ReturnData);
			}
		}

		public override void OnAppResume () {
			// Best case scenario is that when native dialog finishes app resumes,
			// so trigger close on app resume for it to continue to work
			TriggerClose = true;
		}

		public virtual void OnCancel (System.Object eventData) {

			// Some Native Dialog only output an event on cancel and return no events on  
			// OnConfirm. In those cases no additional information is transferred to 
			// dialogs that depend on results of such Native Dialogs.
			TriggerClose = true;
			// Lets subclasses tell a native cancel apart from a close caused by app resume.
			// OnEnter resets it.
			CanceledByNative = true;
		}

    }
}
