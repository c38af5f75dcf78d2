/*
 * A message handed to the IMessageEventHandler implementations, which report whether they
 * handled it. Concrete messages derive from it.
 */
namespace Renrebex.Logic {

  public class MessageEvent {
  }
}
