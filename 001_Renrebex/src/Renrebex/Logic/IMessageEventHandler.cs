namespace Renrebex.Logic {
  /// <summary>
  /// Implementation of message event handler interface is used to
  /// listen for incoming message events in MessageEventRouter.
  /// </summary>
  public interface IMessageEventHandler {
    /// <summary>
    /// Method is used as callback for handling incoming message events.
    /// </summary>
    /// <param name="msgEvent">Incoming message event.</param>
    /// <returns>
    /// False if message event should be passed to other event handlers,
    /// or true to report that message event is already handled.
    /// </returns>
    bool OnMessageEvent(MessageEvent msgEvent);
  }
}
