/*
 * Groups constant strings used as event and group identifiers when logging game events. Const
 * values are compiled into the calling code, so changing one means rebuilding that code.
 */
namespace Renrebex.MiniGameTemplate {
  public static class BqEventParams {
    public static class EventId {
      public const string Start = "start";
      public const string Finish = "finish";
      public const string ScreenEnter = "screen-enter";
      public const string IAP = "iap";
    }

    public static class GroupId {
      public const string Game = "game";
      public const string Level = "level";
      public const string Screen = "screen";
      public const string GC = "gc-click";
    }
  }
}
