/*
 * Lists disc-slide level icons with NONE at zero, so shared names sit one higher than in
 * PickupType.
 */
namespace Renrebex.MiniGame.DiscSlide {

  public enum LevelIcon {
    NONE,
    Ice,
    Splitter,
    Mariachi,
    Oil,
    Rocket,
    Labyrinth
  }
}
