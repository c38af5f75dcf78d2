/*
 * Ranks audio event priority from Low at 0 up to Epic at 3, so values compare numerically.
 */
namespace Renrebex.Audio {

  /// <summary>Event priority.</summary>
  public enum EPriority {
    Low    = 0,
    Normal = 1,
    High   = 2,
    Epic   = 3
  }
}
