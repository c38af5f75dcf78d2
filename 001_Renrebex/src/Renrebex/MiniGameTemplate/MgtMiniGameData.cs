/*
 * Mini game data for the template. The five-argument constructor passes null as the multiplayer
 * game data. The high score key is the PrefHighScore string given at construction, used unchanged.
 */
using Renrebex.MiniGame;
using Renrebex.MiniGameTemplate.GameState;

namespace Renrebex.MiniGameTemplate
{
    public class MgtMiniGameData : MiniGameData
    {
        public MgtMiniGameData(string nameL10nKey, string level, string id, string prefHighScore, string iconPath)
            : this(nameL10nKey, level, id, prefHighScore, iconPath, null)
        {
        }

        public MgtMiniGameData(string nameL10nKey, string level, string id, string prefHighScore, string iconPath, MiniGameData multiPlayerGameData)
            : base(nameL10nKey, level, id, prefHighScore, iconPath, multiPlayerGameData)
        {
        }

        /// <summary>
        /// TemplateMiniGameManager.ClearPrefs removes the same PrefHighScore value, so both refer
        /// to one stored entry.
        /// </summary>
        protected override string HiScoreKey
        {
            get
            {
                return PrefHighScore;
            }
        }
    }
}
