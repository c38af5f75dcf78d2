/*
 * Lists pog colours for the disc-slide game, numbered from GREEN at 0 to BLUE at 5.
 */
namespace Renrebex.MiniGame.DiscSlide {

  public enum PogType {
    GREEN,
    ORANGE,
    PURPLE,
    TURQUOISE,
    RED,
    BLUE
  }
}
