/*
 * Defines a contract for objects that take wrapped touches one at a time and can reset their touch
 * handling.
 */
namespace Renrebex.MiniGameTemplate.Input.Touch {
  
  public interface TouchController {
    bool HandleTouch(TouchWrapper touch);

    void ResetTouches();
  }
}
