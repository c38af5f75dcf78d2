/*
 * Describes one mini-game of the list: the localization key of its name, the scene level it plays
 * in and the preference key of its high score.
 */
namespace Renrebex.MiniGame
{
    public class MiniGameData
    {
        /// <summary>
        /// Only the values the game reads are kept; id, icon and multiplayer variant are not.
        /// </summary>
        public MiniGameData(string nameL10nKey, string level, string id, string prefHighScore, string iconPath, MiniGameData multiPlayerGameData)
        {
            NameL10nKey = nameL10nKey;
            LevelName = level;
            PrefHighScore = prefHighScore;
        }

        public string NameL10nKey { get; private set; }

        /// <summary>
        /// Name of the scene level the mini-game is played in.
        /// </summary>
        public string LevelName { get; private set; }

        public string PrefHighScore { get; private set; }

        protected virtual string HiScoreKey
        {
            get { return PrefHighScore; }
        }
    }
}
