/*
 * Base of the manager that lists the mini-games. Init takes the order of the list the subclass
 * gives; the subclass also describes that list as JSON.
 */
using System.Collections.Generic;

namespace Renrebex.MiniGame
{
    public abstract class MiniGameManager
    {
        protected List<MiniGameData> MiniGameOrderedList { get; private set; }

        public abstract List<MiniGameData> MiniGames { get; }

        public abstract string MiniGameListJson { get; }

        public void Init()
        {
            MiniGameOrderedList = new List<MiniGameData>(MiniGames);
        }

        protected abstract void OnGridChange(object eventData);
    }
}
