/*
 * The play field's background. It keeps no state of its own, so Initialize and OnReset leave it
 * as it is.
 */
namespace Renrebex.MiniGame.DiscSlide
{
	public class BackgroundController : MiniGameObject
	{
	}
}
