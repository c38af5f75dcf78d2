/*
 * Lists the actions a mini-game state can receive. None is 3, not zero, so an unset value reads as
 * Play.
 */
namespace Renrebex.MiniGame.State.GameState {
  public enum MiniGameAction {
    Play,
    ExitGame,
    ResumeGame,
    None,
    Pause,
    Help,
    ExtendGame,
    GameOver,
    BackButton,
    Close,
    Restart,
    Confirm,
    BuyEnergyPotion,
    MiniGameMoreOptions,
    MiniGameNextLevel,
    MiniGameNext10Levels,
    SelectSinglePlayer,
    SelectMultiPlayer,
    SelectExternMultiPlayer,
    WatchVideoToExtend,
    PurchasePotion,
    PurchaseCoinDoubler
  }
}
