/*
 * Lists disc-slide pickup kinds from Ice at 0, each one lower than the same name in LevelIcon.
 */
namespace Renrebex.MiniGame.DiscSlide {

  public enum PickupType {
    Ice,
    Splitter,
    Mariachi,
    Oil,
    Rocket
  }
}
