/*
 * Score and coins earned in one mini-game session. With the coin doubler bought, every coin counts
 * twice. Each change is reported through UpdateScoreDelegate.
 */
using System;

namespace Renrebex.MiniGame
{
    public class MiniGameScoreData
    {
        private readonly bool CoinDoubler;

        public MiniGameScoreData(bool coinDoubler)
        {
            CoinDoubler = coinDoubler;
        }

        public int Score { get; private set; }

        public int Coins { get; private set; }

        public Action<MiniGameScoreData> UpdateScoreDelegate { get; set; }

        public void AddScore(int score)
        {
            Score += score;
            OnScoreUpdate();
        }

        public void AddCoins(int coins)
        {
            Coins += CoinDoubler ? coins * 2 : coins;
            OnScoreUpdate();
        }

        private void OnScoreUpdate()
        {
            if (UpdateScoreDelegate != null)
            {
                UpdateScoreDelegate(this);
            }
        }
    }
}
