/*
 * Lists the loop modes an audio event can use, with OneShot as the default zero value.
 */
namespace Renrebex.Audio {

  public enum ELoopMode {
    OneShot,
    LoopSingle,
    LoopCycle
  }
}
