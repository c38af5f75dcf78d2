/*
 * Base of the objects a MiniGamePool spawns. The pool initializes each copy once when it makes it,
 * resets it on every spawn, and drives its updates and pause while it is active.
 */
namespace Renrebex.MiniGame.ItemsPool
{
    public abstract class MiniGamePoolObject : MiniGameObject
    {
    }
}
