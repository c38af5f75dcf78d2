/*
 * Lists the barrier wall piece kinds for the disc-slide mini-game, with Small as the default zero
 * value.
 */
namespace Renrebex.MiniGame.DiscSlide {

  /// <summary>
  /// Specifies the sizes of each wall piece.
  /// </summary>
  public enum BarrierWallType {
    Small,
    Medium,
    Large,
    ConnectionPiece
  }
}
