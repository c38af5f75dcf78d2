/*
 * The data of one mini-game session: which mini-game runs and its score. The newest instance is
 * kept as LastActiveInstance, which the game state reads for its scene level.
 */
namespace Renrebex.MiniGame
{
    public class MiniGameStateData
    {
        public static MiniGameStateData LastActiveInstance { get; private set; }

        public MiniGameStateData(MiniGameData miniGameData, bool coinDoubler)
        {
            MiniGameData = miniGameData;
            MiniGameScoreData = new MiniGameScoreData(coinDoubler);
            LastActiveInstance = this;
        }

        public MiniGameData MiniGameData { get; private set; }

        public MiniGameScoreData MiniGameScoreData { get; private set; }
    }
}
