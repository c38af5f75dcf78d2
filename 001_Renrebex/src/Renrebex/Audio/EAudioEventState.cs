/*
 * Combinable audio event state bits. Stopped is zero, meaning no bit is set, and Playing |
 * DelayedFade gives 33.
 */
namespace Renrebex.Audio {

  /// <summary>Event states.</summary>
  [System.Flags]
  public enum EAudioEventState {
    Stopped     = 0,
    Playing     = 1,
    Paused      = 2,
    Stopping    = 1 << 2,
    DelayedPlay = 1 << 3,
    DelayedStop = 1 << 4,
    DelayedFade = 1 << 5,
    CrossFade   = 1 << 6
  }
}
