/*
 * Tracks the player's level and persists it through Main.Instance.UserState. CurrentLevel selects
 * level data and is capped at the number of configured levels. CurrentUserLevel is the uncapped
 * level number. CurrentPlayingLevel is the level actually in play, or -1 when none is set, in
 * which case stored progress is used. Initialize must run first: it stores the config, builds the
 * gradient map and calls Reset to load the levels. LoadCurrentLevel then picks the level data and
 * move budget, while LevelUp and LevelDown change the counters and write all three back to
 * storage.
 */
using UnityEngine;
using System.Collections.Generic;
using Renrebex.MiniGameTemplate;
using Renrebex.MiniGameTemplate.UI.Controller;


namespace Renrebex.MiniGame.DiscSlide
{
    public class LevelsController
    {
        public virtual string Tag { get { return GetType().Name; } }

        public int CurrentLevel { get; private set; }

        public int CurrentUserLevel { get; private set; }

        public int CurrentLevelNrMoves { get; private set; }
        public int NumOfMovesOnCurrentLevelStart { get; private set; }

        public int MovesModifier { get; private set; }

        public int ComboBonusMoves { get; set; }

        public LevelData CurrentLevelData { get; private set; }

        public LevelsConfig LevelsConfig { get; private set; }

        /// <summary>
        /// Maps each pog type to its gradient offset. It is filled once from the config in
        /// Initialize.
        /// </summary>
        public Dictionary<PogType, float> PogTypeGradientOffsetMap { get; private set; }

        /// <summary>
        /// This is a one-shot flag. The next LevelUp that would advance progress skips the advance,
        /// clears the flag and still stores the values.
        /// </summary>
        public bool SuppressLevelUp;

        public int CurrentPlayingLevel;

        /// <summary>
        /// Reads and writes UserState directly, so no local copy can go stale.
        /// </summary>
        public int LastUnlockedLevel
        {
            get
            {
                return Renrebex.MiniGameTemplate.Main.Instance.UserState.LastUnlockedLevelKey;
            }
            private set
            {
                Renrebex.MiniGameTemplate.Main.Instance.UserState.LastUnlockedLevelKey = value;
            }
        }

        public void Initialize(LevelsConfig levelsConfig)
        {
            LevelsConfig = levelsConfig;
            CurrentPlayingLevel = -1;

            // Dictionary.Add throws if AvailablePogTypes lists the same Type twice.
            PogTypeGradientOffsetMap = new Dictionary<PogType, float>(PogTypeObject.NumOfTypes);
            foreach (PogTypeObject pogType in levelsConfig.AvailablePogTypes)
            {
                PogTypeGradientOffsetMap.Add(pogType.Type, pogType.GradientOffset);
            }

            Reset();
        }

        public void Reset()
        {
            ComboBonusMoves = 0;
            // When no level is in play, the stored values are restored. Otherwise the played level
            // is used, with the data index capped. For example, with 12 configured levels and
            // level 15 in play, CurrentLevel becomes 12 and CurrentUserLevel becomes 15, so later
            // levels reuse the last data entry.
            if (CurrentPlayingLevel == -1)
            {
                CurrentLevel = GetStoredLevel();
                CurrentUserLevel = GetStoredUserLevel();
            }
            else
            {
                CurrentLevel = Mathf.Min(CurrentPlayingLevel, LevelsConfig.Levels.Count);
                CurrentUserLevel = CurrentPlayingLevel;
            }
        }

        /// <summary>
        /// Puts all level counters and stored values back to level 1, clears the playing level and
        /// resets the player's bonus moves.
        /// </summary>
        public void ClearLevelPrefs()
        {
            SetStoredLevel(1);
            SetStoredUserLevel(1);
            CurrentUserLevel = 1;
            CurrentLevel = 1;
            LastUnlockedLevel = 1;
            CurrentPlayingLevel = -1;
            GameController.Instance.PlayerController.ResetBonusMoves();
        }

        public void AddOverflowedExtraMoves(int moves)
        {
            CurrentLevelNrMoves += moves;
        }

        /// <summary>
        /// Does nothing until the tutorial is completed.
        /// </summary>
        public void LevelUp(int amount = 1)
        {
            if (GameController.Instance.PlayerController.TutorialCompleted)
            {
                if (CurrentPlayingLevel != -1)
                {
                    CurrentPlayingLevel += amount;
                }

                // Progress advances only when no level is in play or the played level has passed
                // the stored user level. Otherwise only the playing level is saved. For example,
                // with stored user level 8 and level 3 being replayed, LevelUp moves play to 4 and
                // saves only that.
                if (CurrentPlayingLevel == -1 || CurrentPlayingLevel > GetStoredUserLevel())
                {
                    if (!SuppressLevelUp)
                    {
                        // The cap on CurrentLevel keeps it a valid data index, while
                        // CurrentUserLevel keeps counting.
                        CurrentLevel = Mathf.Min(CurrentLevel + amount, LevelsConfig.Levels.Count);
                        CurrentUserLevel += amount;
                        CurrentPlayingLevel = CurrentUserLevel;
                        if (CurrentUserLevel > LastUnlockedLevel)
                        {
                            LastUnlockedLevel = CurrentUserLevel;
                        }
                    }
                    else
                    {
                        SuppressLevelUp = false;
                    }

                    SetStoredLevel(CurrentLevel);
                    SetStoredUserLevel(CurrentUserLevel);
                    SetStoredPlayingLevel(CurrentPlayingLevel);
                }
                else
                {
                    SetStoredPlayingLevel(CurrentPlayingLevel);
                }
            }
        }

        /// <summary>
        /// The amount is negative by default, and every counter stops at 1. CurrentLevel drops only
        /// when the user level falls below it. For example, capped CurrentLevel 12 with user level
        /// 15 stays at 12, while 12 and 12 become 11 and 11.
        /// </summary>
        public void LevelDown(int amount = -1)
        {
            if(CurrentPlayingLevel != -1)
            {
                CurrentPlayingLevel = Mathf.Max(CurrentPlayingLevel + amount, 1);
            }
            
            CurrentUserLevel = Mathf.Max(CurrentUserLevel + amount, 1);
            
            if(CurrentUserLevel < CurrentLevel)
            {
                CurrentLevel = Mathf.Max(CurrentLevel + amount, 1);
            }

            SetStoredLevel(CurrentLevel);
            SetStoredUserLevel(CurrentUserLevel);
            SetStoredPlayingLevel(CurrentPlayingLevel);
        }

        public int GetStoredLevel()
        {
            return Main.Instance.UserState.Level;
        }

        public int GetStoredUserLevel()
        {
            return Main.Instance.UserState.UserLevel;
        }

        public int GetStoredPlayingLevel()
        {
            return Main.Instance.UserState.CurrentPlayingLevel;
        }

        public void SaveCurrentPlayingLevel()
        {
            SetStoredPlayingLevel(CurrentPlayingLevel);
        }

        #region Handling of prefs for current level
        public void LoadCurrentLevel()
        {
            // Level numbers are 1-based, hence the -1 when indexing the config.
            int loadLevel = CurrentPlayingLevel >= 0 ? CurrentPlayingLevel : CurrentLevel;
            CurrentLevelData = LevelsConfig.GetLevelData(loadLevel - 1);

            int moves = GetMoves(CurrentLevelData);
            int movesModifier = GetMovesModifier(CurrentLevelData);
            // Max guarantees at least one move even if a negative modifier outweighs the base
            // count.
            int resultMoves = Mathf.Max(moves + movesModifier, 1);
            MovesModifier = movesModifier;
            CurrentLevelNrMoves = resultMoves;
            // Keeps the starting budget, because AddOverflowedExtraMoves can raise
            // CurrentLevelNrMoves during the level.
            NumOfMovesOnCurrentLevelStart = CurrentLevelNrMoves;
        }

        private int GetMoves(LevelData levelData)
        {
            return 999999999; // Infinite    
        }

        private int GetMovesModifier(LevelData levelData)
        {
            // With bonus moves disabled in debug settings, no modifier applies.
            if (!DebugController.BonusMovesEnabled)
            {
                return 0;
            }

            int movesModifier = 0;

            int rank = levelData.KillerLevelRank;
            int lostCount = GameController.Instance.PlayerController.LostCount;

            // For ranks 1 to 3, the bonus applies only while the loss count is below the rank. For
            // example, a rank 2 level gets it with 0 or 1 losses.
            if ( (rank == 1 && lostCount < 1) || (rank == 2 && lostCount < 2) || (rank == 3 && lostCount < 3))
            {
                movesModifier += levelData.KillerLevelMovesModifier;
            }

            // Rank 4 gets the bonus only on the last unlocked level and only while the
            // out-of-hearts switch is on.
            bool isLastUnlockedLevel = CurrentLevel == LastUnlockedLevel;
            bool outOfHeartsBonusSwitch = GameController.Instance.PlayerController.OutOfHeartsBonusSwitch;
            if (rank == 4 && isLastUnlockedLevel && outOfHeartsBonusSwitch)
            {
                movesModifier += GameController.Instance.LevelsController.CurrentLevelData.KillerLevelMovesModifier;
            }

            return movesModifier;
        }

        private void SetStoredLevel(int level)
        {
            Main.Instance.UserState.Level = level;
        }

        private void SetStoredUserLevel(int level)
        {
            Main.Instance.UserState.UserLevel = level;
            // Every stored user level is also submitted as a leaderboard score. This covers level
            // up, level down and clearing prefs.
            Main.Instance.O7VesselInterface.Application.SubmitLeaderboardScore(level);
        }
        private void SetStoredPlayingLevel(int level)
        {
            Main.Instance.UserState.CurrentPlayingLevel = level;
        }
        #endregion
    }
}
