/*
 * Reuses MinigameGUI unchanged as the disc slide game's GUI class.
 */
using Renrebex.MiniGameTemplate;

namespace Renrebex.MiniGame.DiscSlide
{
    public class UIController : MinigameGUI
    {

    }
}
