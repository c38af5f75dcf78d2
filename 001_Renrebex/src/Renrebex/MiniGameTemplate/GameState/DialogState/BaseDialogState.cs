/*
 * Gives every dialog state a typed link to the dialog manager and supplies defaults that the
 * manager's auto-open queue scan reads.
 */
namespace Renrebex.MiniGameTemplate.GameState.DialogState {

	using UnityEngine;
	using StateManagement;
	using StateManagement.DialogStateManagement;

	public abstract class BaseDialogState : StateManager<BaseDialogState, DialogAction>.State, IDialogState, IAutoOpenState {

		/*============================   Constructors   ==============================*/

		public BaseDialogState (MgtDialogStateManager stateManager) : base(stateManager) {
			DialogStateManager = stateManager;
		}

		public MgtDialogStateManager DialogStateManager {
			get;
			private set;
		}

		/*============================   StateManager.IDialogState implementation  ========================*/

		public virtual bool BlockOtherDialogs (IDialogState dialogState) {
			// By default an open dialog blocks every queued dialog from auto-opening over it.
			return true;
		}

		public virtual bool CanOpen () {
			return true;
		}

		/// <summary>
		/// False keeps an entry in its auto-open queue after it has opened.
		/// </summary>
		public virtual bool AutoClear () {
			return false;
		}
	}

}
