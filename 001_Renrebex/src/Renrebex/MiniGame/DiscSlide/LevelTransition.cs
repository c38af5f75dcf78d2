/*
 * Lists the ways of moving between disc-slide levels, with Animation as the default zero value.
 */
namespace Renrebex.MiniGame.DiscSlide {

  public enum LevelTransition {
    Animation,
    LevelTree,
    CompletedDialog,
    NoTransition
  }
}
