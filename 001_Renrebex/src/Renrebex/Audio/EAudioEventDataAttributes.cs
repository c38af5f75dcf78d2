/*
 * Combinable bit flags for audio event data, where None is zero and sets no bit.
 */
namespace Renrebex.Audio {

  /// <summary>Enum defining possible event data attributes.</summary>
  [System.Flags]
  public enum EAudioEventDataAttributes {
    None = 0,
    StopOnSceneChange = 1
  }
}
