/*
 * Tracks a player's progress through one level of the disc-sliding mini game: moves used, merged
 * pogs, score and per-type combo counts, plus a loss count and bonus switch kept on the shared
 * user state. Callers drive it one move at a time. OnPogRelease starts a move and clears that
 * move's combo state, OnPogsJoined counts each merge toward a combo threshold, and
 * HandleExtraMoves grants bonus moves at most once per move when the threshold is reached. Bonus
 * moves are granted by lowering TotalMoves, which raises MovesLeft, and any amount past zero goes
 * to the levels controller. Move counters only change once the tutorial is completed, or on a
 * tutorial level that does not ignore moves.
 */
using System;
using System.Collections.Generic;
using Renrebex.MiniGameTemplate;
using UnityEngine;

namespace Renrebex.MiniGame.DiscSlide
{
    public class PlayerController : MonoBehaviour
    {
        public const bool GiveCoins = false;
        public int AdditionalMovesWhenManyIce;
        public int CurrentDifficulty;
        public int JoinedPogs;
        private int totalMoves;
        private int userMoves;
        private int score;

        private int joinedPogsCurrentMove;

        /// <summary>
        /// Counts merges per pog type within the current move. ResetComboCount refills it with a
        /// zero for every enum value, so the indexer in OnPogsJoined always finds its key.
        /// </summary>
        private Dictionary<PogType, int> ComboCount = new Dictionary<PogType, int>(6);
        private Array PogTypes = Enum.GetValues(typeof(PogType));

        /// <summary>
        /// ExtraMovesAdded allows the combo bonus only once per move. ComboCondition stays set once
        /// any single type reaches the combo threshold.
        /// </summary>
        private bool ExtraMovesAdded;
        private bool ComboCondition;

        public virtual string Tag => GetType().Name;

        public int Score
        {
            get => score;
            private set
            {
                // Only increases are forwarded to the mini game controller, so resetting to 0 in
                // ResetLevelData reports nothing.
                int deltaScore = value - score;
                if (deltaScore > 0)
                {
                    MiniGameController.Instance.AddScore(deltaScore);
                }

                score = value;
            }
        }

        public int JoinedPogsCurrentMove { get; private set; }

        //extra moves from MOVES POPUP will not be counted when user finsihes the level
        public int UserMoves
        {
            get => userMoves;
            private set
            {
                // Writes are silently dropped while the tutorial is unfinished and there is either
                // no current tutorial level or one that ignores moves, so increments such as
                // UserMoves++ become no-ops there.
                TutorialLevel currentTutorialLevel = GameController.Instance.TutorialController.GetCurrentTutorialLevel();
                if (GameController.Instance.TutorialController.TutorialCompleted ||
                    (currentTutorialLevel != null && !currentTutorialLevel.IgnoreMoves))
                {
                    userMoves = value;
                }
            }
        }

        //it will be counted always
        public int TotalMoves
        {
            get => totalMoves;
            private set
            {
                TutorialLevel currentTutorialLevel = GameController.Instance.TutorialController.GetCurrentTutorialLevel();
                if (GameController.Instance.TutorialController.TutorialCompleted ||
                    (currentTutorialLevel != null && !currentTutorialLevel.IgnoreMoves))
                {
                    totalMoves = value;
                }
            }
        }

        /// <summary>
        /// Example: a 20-move level with TotalMoves 5 and 2 ice moves gives 20 - 5 + 2 = 17. Combo
        /// bonuses subtract from TotalMoves, so they raise this value too.
        /// </summary>
        public int MovesLeft => GameController.Instance.LevelsController.CurrentLevelNrMoves - TotalMoves +
                                AdditionalMovesWhenManyIce;

        private void ResetComboCount()
        {
            ComboCount.Clear();
            for (int i = 0; i < PogTypes.Length; i++)
            {
                ComboCount.Add((PogType) PogTypes.GetValue(i), 0);
            }
        }

        public void Initialize()
        {
            ResetLevelData();
        }

        public bool TutorialCompleted
        {
            get => Main.Instance.UserState.TutorialDone;
            private set { Main.Instance.UserState.TutorialDone = value; }
        }

        public int LostCount
        {
            get => Main.Instance.UserState.LostCount;
            private set { Main.Instance.UserState.LostCount = value; }
        }

        public bool OutOfHeartsBonusSwitch
        {
            get => Main.Instance.UserState.OutOfHeartsBonusSwitch;
            private set { Main.Instance.UserState.OutOfHeartsBonusSwitch = value; }
        }

        public void ResetBonusMoves()
        {
            LostCount = 0;
            OutOfHeartsBonusSwitch = false;
        }

        public void ResetLevelData()
        {
            JoinedPogs = 0;
            JoinedPogsCurrentMove = 0;
            ExtraMovesAdded = false;
            ComboCondition = false;
            ResetComboCount();
            Score = 0;
            TotalMoves = 0;
            UserMoves = 0;
            AdditionalMovesWhenManyIce = 0;
        }

        public void OnGameOver()
        {
            // Losses are only counted after the tutorial. Running out of energy at that point also
            // sets the persisted bonus switch.
            if (TutorialCompleted)
            {
                LostCount++;

                if (Main.Instance.EnergyController.IsOutOfEnergy())
                {
                    OutOfHeartsBonusSwitch = true;
                }
            }
        }

        public void OnLevelDone()
        {
            // A killer rank of 3 or more clears the loss count when the level is completed.
            if (GameController.Instance.LevelsController.CurrentLevelData.KillerLevelRank >= 3)
            {
                GameController.Instance.PlayerController.LostCount = 0;
            }

            bool isLastUnlockedLevel = GameController.Instance.LevelsController.CurrentLevel ==
                                       GameController.Instance.LevelsController.LastUnlockedLevel;

            // The switch is cleared only when the finished level is the last unlocked one, so
            // replaying an earlier level keeps it set.
            if (isLastUnlockedLevel)
            {
                OutOfHeartsBonusSwitch = false;
            }
        }

        public void ResetTutorial()
        {
            TutorialCompleted = false;
        }

        public void SetTutorialCompleted(bool completed = true)
        {
            TutorialCompleted = completed;
        }

        public void OnPogRelease()
        {
            TotalMoves++;
            UserMoves++;
            JoinedPogsCurrentMove = 0;
            ExtraMovesAdded = false;
            ComboCondition = false;
            ResetComboCount();
        }

        public void OnPogsJoined(PogType pogType)
        {
            JoinedPogs++;
            JoinedPogsCurrentMove++;

            bool isNotMariachiState = !GameController.Instance.IsInMariachiState;

            // Merges during the mariachi state do not count, and counting stops once the condition
            // is set. Example: with ExtraScoreCombo 3, the third merge of the same type within one
            // move sets it.
            if (isNotMariachiState && !ComboCondition)
            {
                ComboCount[pogType]++;
                ComboCondition = ComboCount[pogType] >= GameController.Instance.LevelsManager.LevelsConfig.ExtraScoreCombo;
            }
        }

        /// <summary>
        /// Grants the combo bonus once when the condition is set, then clears the combo state. If
        /// the bonus was already granted this move and a level-up happens, only the extra-moves UI
        /// is reset.
        /// </summary>
        public void HandleExtraMoves(bool levelUp)
        {
            if (!ExtraMovesAdded)
            {
                if (ComboCondition)
                {
                    ExtraMovesAdded = true;
                    AddExtraMoves(levelUp);
                    ComboCondition = false;
                    ResetComboCount();
                }
            }
            else
            {
                if (levelUp)
                {
                    GameController.Instance.MyUiController.ExtraMovesController.OnReset();
                }
            }
        }

        public void LevelUp()
        {
            JoinedPogs = 0;
            JoinedPogsCurrentMove = 0;
            ExtraMovesAdded = false;
            ComboCondition = false;
            ResetComboCount();
            TotalMoves = 0;
            UserMoves = 0;

            // Unlike ResetLevelData, Score is not cleared here, so the completion bonus adds to
            // the running score.
            Score += GameController.Instance.LevelsManager.LevelsConfig.ScoreLevelComplete;
        }


        public bool NoMoreMoves()
        {
            return MovesLeft <= 0;
        }

        /// <summary>
        /// Unlike the combo path below, this overload always shows the UI and does not clamp a
        /// negative TotalMoves.
        /// </summary>
        public void AddExtraMoves(int moves, bool isCombo = false)
        {
            GameController.Instance.LevelsController.ComboBonusMoves += moves;
            TotalMoves -= moves;
            GameController.Instance.MyUiController.AddExtraMoves(moves, isCombo);
        }

        private void AddExtraMoves(bool levelUp)
        {
            int moves = GameController.Instance.LevelsManager.LevelsConfig.ExtraScoreAmount;
            GameController.Instance.LevelsController.ComboBonusMoves += moves;
            TotalMoves -= moves;

            // On a level-up the combo popup is skipped, but the moves are still credited.
            if (!levelUp)
            {
                GameController.Instance.MyUiController.AddExtraMoves(moves, true);
            }

            // Example: TotalMoves 1 with ExtraScoreAmount 3 becomes -2, so 2 moves are passed on
            // as overflow and TotalMoves is set to 0.
            if (TotalMoves < 0)
            {
                GameController.Instance.LevelsController.AddOverflowedExtraMoves(TotalMoves * -1);
                TotalMoves = 0;
            }

            GameController.Instance.SoundController.PlayMergeCombo();
        }
    }
}
