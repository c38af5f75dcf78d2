/*
 * Static catalogue of the template's mini games. DiscSlide is declared before the list, and static
 * initializers run in textual order, so it is already constructed when the list adds it.
 */
using Renrebex.MiniGame;
using System.Collections.Generic;

namespace Renrebex.MiniGameTemplate
{
    public static class MiniGamesList
    {
        #region On Demand
        public readonly static MgtMiniGameData DiscSlide = new MgtMiniGameData("game.discslide", Level.DiscSlide.Name, "DiscSlide", "DiscSlide.HighScore", "discslide");
        #endregion

        public readonly static List<MiniGameData> MiniGames = new List<MiniGameData>
        {
            DiscSlide,
        };
    }
}
