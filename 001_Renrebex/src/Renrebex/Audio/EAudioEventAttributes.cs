/*
 * Combinable bit flags for audio events, so AutoDelete | StopOnSceneChange gives 3.
 */
namespace Renrebex.Audio {

  /// <summary>Enum defining possible event attributes.</summary>
  [System.Flags]
  public enum EAudioEventAttributes {
    None               = 0,
    AutoDelete         = 1,
    StopOnSceneChange  = 2
  }
}
