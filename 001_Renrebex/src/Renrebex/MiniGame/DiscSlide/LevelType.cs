/*
 * Lists disc-slide level kinds, with Random as the default zero value.
 */
namespace Renrebex.MiniGame.DiscSlide {

  public enum LevelType {
    Random,
    Custom,
    Tutorial
  }
}
