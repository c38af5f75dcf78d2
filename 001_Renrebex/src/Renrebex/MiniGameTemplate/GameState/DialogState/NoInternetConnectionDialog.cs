/*
 * Declares a callback type with no parameters and no result for when the no-internet dialog
 * closes.
 */
namespace Renrebex.MiniGameTemplate.GameState.DialogState {
  public delegate void CallbackOnNoInternetConnectionDialogClose();
}
