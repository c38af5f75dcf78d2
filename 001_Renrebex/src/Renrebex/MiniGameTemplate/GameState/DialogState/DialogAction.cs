/*
 * Lists the actions a dialog state can receive from its buttons and from the back key. None, at
 * zero, marks an action as unset.
 */
namespace Renrebex.MiniGameTemplate.GameState.DialogState {

	public enum DialogAction {
		None,
		Close,
		BackButton,
		Cancel,
		Confirm,
		Next,
		Previous,
		Restart,
		WatchVideo
	}
}
