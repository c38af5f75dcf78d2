/*
 * Lists fade directions for audio, with Idle as the default zero value.
 */
namespace Renrebex.Audio {

  public enum EFadeDirection {
    Idle,
    FadeIn,
    FadeOut
  }
}
