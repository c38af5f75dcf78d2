/*
 * Lists the play modes for audio events, with Sequential as the default zero value.
 */
namespace Renrebex.Audio {

  public enum EPlayMode {
    Sequential,
    Probability,
    RandomNoRepeat,
    UserDefined,
    Custom
  }
}
