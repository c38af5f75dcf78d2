/*
 * Stores scoring and coin settings, pog types, tutorials and the authored level list, and returns
 * level data by index. Indices inside Levels map straight to it. Past its end,
 * GetLevelDataFromInfiniteList grows InfiniteListOfLevels with shuffled rounds of the ordinary
 * levels and inserts a level of KillerLevelRank 4 every five slots. ResetInfiniteLevels clears
 * that generated state, while DuplicateLevel and SetLevelNumber reorder Levels and keep names of
 * the form "Level n".
 */
using System.Collections.Generic;
using System.Linq;
using Renrebex.Util;
using UnityEngine;

namespace Renrebex.MiniGame.DiscSlide
{
    public class LevelsConfig : ScriptableObject
    {
        [Header("Min and max number of pogs of a specific type:")]
        public int NrPogsOfATypeMin;
        public int NrPogsOfATypeMax;
        [Header("Extra score: amount and combo threshold")]
        public int ExtraScoreAmount;
        public int ExtraScoreCombo;
        [Header("Multiplier for bonus score for every combo joined pog:")]
        public int ScorePogJoinComboMultiplier;
        [Header("Score for every completed level:")]
        public int ScoreLevelComplete;
        [Header("How many coins to give for nr. cleared pogs:")]
        public int[] NrCoinsEarnForNrCleared;
        public PogTypeObject[] AvailablePogTypes;
        public TutorialLevel[] TutorialLevels;
		public List<LevelData> Levels;

        public List<LevelData> InfiniteListOfLevels = new List<LevelData>();
        private List<LevelData> KillerLevels = new List<LevelData>();
        private List<LevelData> KillerLevelsPool = new List<LevelData>();
        /// <summary>
        /// Start slot for the killer insertion loop; afterwards it holds the slot for the next
        /// killer level. The initial 4 makes the fifth generated entry the first killer
        /// level.
        /// </summary>
        private int LastKillerLevelIndex = 4;

        public virtual string Tag
        {
            get
            {
                return GetType().Name;
            }
        }

        public override string ToString()
        {
            return string.Format(
                "[LevelsConfig NrPogsOfATypeMin={0} NrPogsOfATypeMax={1} ExtraScoreAmount={2} ExtraScoreCombo={3} ScorePogJoinComboMultiplier={4} ScoreLevelComplete={5}]",
                NrPogsOfATypeMin, NrPogsOfATypeMax, ExtraScoreAmount, ExtraScoreCombo, ScorePogJoinComboMultiplier,
                ScoreLevelComplete);
        }

        public void Initialize()
        {
        }

        /// <summary>
        /// KillerLevels is not cleared here, so the set cached on first use remains.
        /// </summary>
        public void ResetInfiniteLevels()
        {
            InfiniteListOfLevels.Clear();
            KillerLevelsPool.Clear();
            LastKillerLevelIndex = 4;
        }

		/// <summary>
		/// Indices past the end return the last authored level; a negative index or an empty Levels
		/// throws.
		/// </summary>
		public LevelData GetLevelDataRepeatLast(int index)
		{
            if (index < Levels.Count)
            {
                return Levels[index];
            }
		    return Levels[Levels.Count - 1];
		}

        public LevelData GetLevelData(int index)
        {
            if (index < Levels.Count)
            {
                return Levels[index];
            }
            return GetLevelDataFromInfiniteList(index);
        }

        /// <summary>
        /// Requires at least one level whose KillerLevelRank is not 4. Otherwise a round adds
        /// nothing and reading its first entry throws.
        /// </summary>
        public LevelData GetLevelDataFromInfiniteList(int index)
        {
            // Filled on the first call only, so later edits to Levels do not change it.
            if (KillerLevels.Count == 0)
            {
                foreach (var level in Levels)
                {
                    if(level.KillerLevelRank == 4)
                        KillerLevels.Add(level);
                }
            }

            // Adds rounds until the list covers index. With 30 authored levels and nothing
            // generated, index 30 needs 31 entries against 30, so one round is added.
            while (index + 1 > Levels.Count + InfiniteListOfLevels.Count)
            {
                LevelData lastUsedLevel = null;
                if (InfiniteListOfLevels.Count > 0)
                {
                    lastUsedLevel = InfiniteListOfLevels[InfiniteListOfLevels.Count - 1];
                }

                int startIndex = InfiniteListOfLevels.Count;
                int stopIndex = InfiniteListOfLevels.Count;
                // Insertion shuffle: each ordinary level goes to a random slot between the round's
                // start and its current end, so a round holds every non-killer level once.
                foreach (LevelData level in Levels)
                {
                    if (level.KillerLevelRank == 4)
                        continue;

                    int insertAtIndex = StaticRandom.Next(startIndex, stopIndex+1);
                    InfiniteListOfLevels.Insert(insertAtIndex, level);
                    stopIndex = InfiniteListOfLevels.Count;
                }

                LevelData firstInsertData = InfiniteListOfLevels[startIndex];
                LevelData lastInsertData = InfiniteListOfLevels[stopIndex - 1];

                // Swaps the round's first and last entries when it would begin with the level that
                // ended the previous round, so that level is not played twice in a row.
                if (lastUsedLevel != null && firstInsertData == lastUsedLevel)
                {
                    LevelData tmp = firstInsertData;
                    InfiniteListOfLevels[startIndex] = lastInsertData;
                    InfiniteListOfLevels[stopIndex - 1] = tmp;
                }
            }

            // The pool refills from KillerLevels whenever it empties, so within one call killer
            // levels do not repeat until all have been used. Without killer levels none is placed.
            KillerLevelsPool.Clear();
            for (int i = LastKillerLevelIndex; i < InfiniteListOfLevels.Count && KillerLevels.Count > 0; i+=5)
            {
                if (KillerLevelsPool.Count == 0)
                {
                    KillerLevelsPool.AddRange(KillerLevels);
                }
                int randomIndex = StaticRandom.Next(0, KillerLevelsPool.Count);
                LevelData killerLevelData = KillerLevelsPool[randomIndex];
                KillerLevelsPool.Remove(killerLevelData);
                
                // Insert shifts later entries and grows Count, so the loop keeps placing a killer
                // level every fifth slot up to the new end.
                InfiniteListOfLevels.Insert(i, killerLevelData);
                LastKillerLevelIndex = i + 5;
            }

            // With 30 authored levels, index 32 becomes InfiniteListOfLevels[2].
            index -= Levels.Count;
            return InfiniteListOfLevels[index];
        }

        /// <summary>
        /// The clone goes in before the original and keeps its name, and every later level is
        /// renamed by position. Duplicating "Level 3" at index 2 leaves the clone as "Level 3" and
        /// renames the original "Level 4". A level not in Levels throws.
        /// </summary>
        public void DuplicateLevel(LevelData level)
        {
            var index = Levels.IndexOf(level);
            Levels.Insert(index, level.Clone());
            for (var i = index + 1; i < Levels.Count; i++)
            {
                Levels[i].LevelName = "Level " + (i + 1);
            }
        }

        /// <summary>
        /// Moving "Level 2" to 5 removes it, renames the old Levels 3 to 5 as 2 to 4, then inserts
        /// it as "Level 5" at index 4. For a smaller newNumber the levels it passes move one later and
        /// are renamed after the insert.
        /// </summary>
        public void SetLevelNumber(LevelData level, int newNumber)
        {
            var index = Levels.IndexOf(level);
            Levels.Remove(level);
            for (var i = index; i < newNumber - 1; i++)
            {
                Levels[i].LevelName = "Level " + (i + 1);
            }
            level.LevelName = "Level " + newNumber;
            Levels.Insert(newNumber - 1, level);
            for (var i = newNumber; i <= index; i++)
            {
                Levels[i].LevelName = "Level " + (i + 1);
            }
        }
    }
}
