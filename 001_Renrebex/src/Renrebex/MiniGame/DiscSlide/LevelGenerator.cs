/*
 * Builds each level's pogs, pickups and barrier walls from pools fetched through GameController.
 * Initialize wires the pools and must run before SpawnLevelElements. That method picks distinct
 * pog types and a count per type, then spawns from tutorial presets, from fixed positions in the
 * level data or at random positions. The random path writes what it spawned back into the
 * LevelData, sizes a grid from the object total and grants extra moves when several iced pogs
 * appear. In PickupsSpawnCount, the Ice entry counts iced pogs rather than pickups.
 */
using System;
using System.Collections.Generic;
using Renrebex.Util;
using UnityEngine;

namespace Renrebex.MiniGame.DiscSlide
{
	public class LevelGenerator : MonoBehaviour
	{
		#region References

		private PlayerController PlayerController;
		private LevelsController LevelsController;
		private PogsPool PogsPool;
		private BarrierWallPool BarrierWallPool;
		private PickupsSplitterPool PickupsSplitterPool;
		private PickupsMariachiPool PickupsMariachiPool;
		private PickupsOilPool PickupsOilPool;
		private PickupsRocketPool PickupsRocketPool;

		#endregion

		#region private vars

		/// <summary>
		/// Pog count per chosen type for the current level, filled by UpdatePogDistribution or
		/// SpawnPogsTutorial.
		/// </summary>
		private Dictionary<PogType, int> CurrentPogsDistribution;
		private List<PogType> CurrentPogTypes;
		private HashSet<PogType> UsedIceTypes;

		public List<UnityEngine.Vector3> SpawnedSpliterPositions;

		public LevelsConfig LevelsConfig { get; private set; }

		public int GridSizeX = -1;
		public int GridSizeY = -1;

		/// <summary>
		/// Sized to the number of PickupType values and given an entry for each, including Ice,
		/// which has no pool in PickupTypeToPool.
		/// </summary>
		public Dictionary<PickupType, int> PickupsSpawnCount = new Dictionary<PickupType, int>(Enum.GetValues(typeof(PickupType)).Length);
		public Dictionary<PickupType, PickupsPool> PickupTypeToPool = new Dictionary<PickupType, PickupsPool>();
		public int ObjectsUsed;
		/// <summary>
		/// Occupancy grid built by CalculateGridSize and indexed [row, column], that is [GridSizeY,
		/// GridSizeX].
		/// </summary>
		public bool[,] GridUsed;
		public int GridSize;

		/// <summary>
		/// CurrentNrPogs comes from UpdatePogDistribution and CurrentNrPickups from the random
		/// path, and their sum sizes the grid.
		/// </summary>
		private int CurrentNrPogs;
		private int CurrentNrPickups;

		#endregion

		#region Init, Reset
		public virtual string Tag { get { return GetType().Name; } }

		public void Initialize()
		{
			PlayerController = GameController.Instance.PlayerController;
			LevelsController = GameController.Instance.LevelsController;
			PogsPool = GameController.Instance.PogsPool;
			BarrierWallPool = GameController.Instance.BarrierWallPool;
			PickupsSplitterPool = GameController.Instance.PickupsSplitterPool;
			PickupsMariachiPool = GameController.Instance.PickupsMariachiPool;
			PickupsOilPool = GameController.Instance.PickupsOilPool;
			PickupsRocketPool = GameController.Instance.PickupsRocketPool;
			
			// PickupTypeToPool is filled with Dictionary.Add, so a second Initialize call throws
			// on the duplicate keys.
			InitializePickupPoolsDict();
			ResetPickupsSpawnCountDict();
			UsedIceTypes = new HashSet <PogType>();

			SpawnedSpliterPositions = new List<UnityEngine.Vector3>(5);
			CurrentPogsDistribution = new Dictionary<PogType, int>(PogTypeObject.NumOfTypes);
			CurrentPogTypes = new List<PogType>();

			LevelsConfig = LevelsController.LevelsConfig;
		}

		private void InitializePickupPoolsDict()
		{
			PickupTypeToPool.Add(PickupType.Splitter, PickupsSplitterPool);
			PickupTypeToPool.Add(PickupType.Mariachi, PickupsMariachiPool);
			PickupTypeToPool.Add(PickupType.Oil, PickupsOilPool);
			PickupTypeToPool.Add(PickupType.Rocket, PickupsRocketPool);
		}

		public void OnReset()
		{
			ObjectsUsed = 0;
			SpawnedSpliterPositions.Clear();
		}
		#endregion

		public void SpawnLevelElements()
		{
			// Types must be chosen first, because UpdatePogDistribution gives counts only to the
			// types in CurrentPogTypes. Both steps run even for the tutorial, which then replaces
			// the distribution.
			UpdateCurrentPogTypes(LevelsController.CurrentLevelData);
			UpdatePogDistribution(LevelsController.CurrentLevelData);

			if (!PlayerController.TutorialCompleted)
			{
				SpawnPogsTutorial();
			} else {
				switch (LevelsController.CurrentLevelData.Type) 
				{
				case LevelType.Custom:
					SpawnElementsAtCustomPositions(LevelsController.CurrentLevelData);
					break;
				
				case LevelType.Random:
					SpawnLevelElementsAtRandomPositions(LevelsController.CurrentLevelData);
					break;
				default:
					break;
				}
			}
		}

		private void ResetPickupsSpawnCountDict()
		{
			PickupsSpawnCount.Clear();

			var pickupTypes = Enum.GetValues (typeof(PickupType));
			foreach (PickupType pickupType in pickupTypes) {
				PickupsSpawnCount.Add (pickupType, 0);
			}
		}

		#region Spawn Level Elements
		private void SpawnElementsAtCustomPositions(LevelData level)
		{
			ResetPickupsSpawnCountDict();

            // Pog
            foreach (PogSpawnData pogSpawnData in level.PogsToSpawn)
            {
				PogController pogController = PogsPool.SpawnPogAtPosition(pogSpawnData.Type, pogSpawnData.Position);
				pogController.SetIceLevel (pogSpawnData.IceLevel);
				pogController.SpawnData = pogSpawnData;

				// Iced pogs are tallied under PickupType.Ice, matching how the random path stores
				// its ice count.
				if (pogSpawnData.IceLevel > 0) {
					PickupsSpawnCount [PickupType.Ice]++;
				}
            }
            
            // Pickups
            foreach (PickupSpawnData pickupSpawnData in level.PickupsToSpawn) {
				PickupController pc = SpawnPickup (pickupSpawnData.Type, pickupSpawnData.Position);
				PickupsSpawnCount [pickupSpawnData.Type]++;
				pc.SpawnData = pickupSpawnData;
                // set the scale of the spawned pickups
                if (pc.Type == PickupType.Oil)
					pc.transform.localScale = pickupSpawnData.Scale;
            }
            
            // Barrier Walls
            foreach (BarrierWallSpawnData barrierWallSpawnData in level.BarrierWallsToSpawn)
            {
				BarrierWallController barrierWall = BarrierWallPool.SpawnBarrierWall();
				barrierWall.transform.position = barrierWallSpawnData.Position;
				barrierWall.transform.localScale = barrierWallSpawnData.Scale;
				barrierWall.transform.rotation = barrierWallSpawnData.Rotation;
				barrierWall.Type = barrierWallSpawnData.Type;
				barrierWall.SpawnData = barrierWallSpawnData;
            }
		}

		public PickupController SpawnPickup(PickupType pickupType, Vector3 position)
		{
			// The indexer throws KeyNotFoundException for Ice or any other type without a pool.
			return PickupTypeToPool [pickupType].SpawnPickup (position);
		}

		// spawns pickup and pogs
		void SpawnLevelElementsAtRandomPositions(LevelData levelData)
		{
			ResetPickupsSpawnCountDict ();

			int pickupsTotal = 0;
			for (int i = 0; i < levelData.PickupsToSpawnRandomly.Count; i++) {
				PickupRandomSpawnData randomSpawnData = levelData.PickupsToSpawnRandomly[i];
				// Ice is left out of pickupsTotal because its count decides how many pogs freeze
				// rather than how many pickups spawn.
				PickupsSpawnCount [ randomSpawnData.Type ] = randomSpawnData.Count;
				if (randomSpawnData.Type != PickupType.Ice) {
					pickupsTotal += randomSpawnData.Count;
				}
			}
			CurrentNrPickups = pickupsTotal;

			// calculation for number of rows and collumns the grid will have
			CalculateGridSize (CurrentNrPogs + CurrentNrPickups);

			// With an ice count of 3 and four pog types, three pogs freeze and two extra moves are
			// granted. With only two types, at most two freeze, because each type gets one iced
			// pog, and one extra move is granted.
			int iceCount = PickupsSpawnCount [PickupType.Ice];
			bool spawnIceRandoms = iceCount > 0;

			int spawnedIceCount = SpawnPogsRandomly (levelData, iceCount, CurrentPogsDistribution, spawnIceRandoms);
			SpawnPickupsRandomly (levelData);

			if (spawnedIceCount == 2)
			{
				PlayerController.AdditionalMovesWhenManyIce = 1;
			}
			else if (spawnedIceCount == 3)
			{
				PlayerController.AdditionalMovesWhenManyIce = 2;
			}
		}

		private int SpawnPogsRandomly(LevelData levelData, int icyCount, Dictionary<PogType, int> distribution, bool allowIce)
		{
			levelData.PogsToSpawn.Clear ();

			int iceCount = 0;
			UsedIceTypes.Clear ();

			foreach (PogType pogType in distribution.Keys) {
				int variants = distribution [pogType];

				for (int i = 0; i < variants; i++) {
					Vector3 randomSpawnPosition = Utils.GetRandomItemPosition (false, true);

					// Create a pogController from the pool and set it at the new position
					PogController pogController = PogsPool.SpawnPogAtPosition (pogType, randomSpawnPosition);
				
					// Only the first spawned pog of each type, in dictionary key order, can
					// freeze, and only while fewer than icyCount are frozen; each frozen pog
					// starts at ice level 3.
					if (allowIce && iceCount < icyCount && !UsedIceTypes.Contains(pogType)) {
						UsedIceTypes.Add (pogType);

						pogController.JellyVfxController.SetJellyShape (2);
						pogController.SetIceLevel (3);
						iceCount++;
					}

					// save the PogData for the new spawned pog in the LevelData
					LevelData.SavePogData (pogController);
					levelData.AddItemDataToLevel (pogController);
				}
			}

			return iceCount;
		}

		private void SpawnPickupsRandomly(LevelData levelData)
		{
			levelData.PickupsToSpawn.Clear ();

			// This iterates the PickupTypeToPool keys, not PickupsSpawnCount, so the Ice count
			// never reaches SpawnPickup here.
			foreach (PickupType pickupType in PickupTypeToPool.Keys) {
				int pickupsToSpawn = PickupsSpawnCount [pickupType];
				for (int i = 0; i < pickupsToSpawn; i++) {
					Vector3 randomSpawnPosition = Utils.GetRandomItemPosition (true, true);

					// Spawn new pickup based on pickupType
					PickupController pc = SpawnPickup (pickupType, randomSpawnPosition);

					// save pickup data
					levelData.AddItemDataToLevel (pc);
				}
			}
		}

		private Dictionary<PogType, int> UpdatePogDistribution(LevelData levelData)
		{
			CurrentPogsDistribution.Clear();
			int amountOfPogs = StaticRandom.Next (levelData.AmountMin, levelData.AmountMax + 1); // Inclusive of both [min., max.]

			// Set initial amounts for types
			CurrentNrPogs = levelData.NrDifferentTypes * LevelsConfig.NrPogsOfATypeMin;
			// Every type starts at NrPogsOfATypeMin. CurrentNrPogs was set to that minimum times
			// NrDifferentTypes, which matches because CurrentPogTypes holds exactly
			// NrDifferentTypes types.
			foreach (PogType pogType in CurrentPogTypes) {
				CurrentPogsDistribution.Add(pogType, LevelsConfig.NrPogsOfATypeMin);
			}
			
			// Increase the amounts of pogs by random type selection, until we reach <amountOfPogs>
			while (CurrentNrPogs < amountOfPogs) {
				// Pick a random type
				PogType type = CurrentPogTypes [StaticRandom.Next (0, CurrentPogTypes.Count)];
				// With 3 types, min 2 and max 4, the start is 6. A target of 11 adds 5 random
				// increments. A target of 14 exceeds the cap of 12, so the loop stops once every
				// type is full, or throws in prod or devel builds. A target below 6 adds nothing.
				if (CurrentPogsDistribution[type] >= LevelsConfig.NrPogsOfATypeMax) {
					if(CheckLevelDesignError(CurrentPogsDistribution)) {
						break;
					}
				} else {
					CurrentPogsDistribution[type]++;
					CurrentNrPogs++;
				}
			}

			if (BuildConfig.IsProdOrDevel) {
				string distInfo = string.Empty;
				foreach (var kvp in CurrentPogsDistribution) {
					distInfo += string.Format ("type={0}({1}) ", kvp.Key, kvp.Value);
				}
			}
			return CurrentPogsDistribution;
		}

		public List<PogType> UpdateCurrentPogTypes(LevelData levelData)
		{
			CurrentPogTypes.Clear();

			// Generate # of different types for the level
			while (CurrentPogTypes.Count < levelData.NrDifferentTypes)
			{
				// Rejection sampling: NrDifferentTypes must not exceed the number of distinct
				// types in AvailablePogTypes, or the loop never ends.
				PogTypeObject randomType = LevelsConfig.AvailablePogTypes[StaticRandom.Next(0, LevelsConfig.AvailablePogTypes.Length)];
				if (!CurrentPogTypes.Contains(randomType.Type))
				{
					CurrentPogTypes.Add(randomType.Type);
				}
			}
			return CurrentPogTypes;
		}

		private void SpawnPogsTutorial()
		{
			TutorialController tutorialController = GameController.Instance.TutorialController;
			if (tutorialController)
			{
				TutorialLevel tutorialLevel = tutorialController.GetCurrentTutorialLevel();
				if (tutorialLevel != null)
				{
					int presetSpawnIndex = 0;
					CurrentPogsDistribution.Clear();

					// Generate order of spawning
					var usedPogIndexes = new bool[PogTypeObject.NumOfTypes];
					// Each tutorial entry gets a different random type index, so PogTypes.Length
					// must not exceed NumOfTypes or the search for an unused index never ends.
					int randomPogIndex = StaticRandom.Next(0, PogTypeObject.NumOfTypes);
					for (int i = 0; i < tutorialLevel.PogTypes.Length; i++)
					{
						while (usedPogIndexes[randomPogIndex])
						{
							randomPogIndex = StaticRandom.Next(0, PogTypeObject.NumOfTypes);
						}
						usedPogIndexes[randomPogIndex] = true;
						PogType type = PogTypeObject.GetPogTypeById(randomPogIndex);
						// PogTypes[i] is a pog count: {2, 3} spawns two of one type, then three of
						// another, at presets 0 to 4. SpawnPresets therefore needs at least as
						// many entries as the sum of the counts.
						CurrentPogsDistribution.Add(type, tutorialLevel.PogTypes[i]);
						
						// Spawn pogs by type for tutorial level
						for (int j = 0; j < tutorialLevel.PogTypes[i]; j++)
						{
							Vector2 position = tutorialLevel.SpawnPresets[presetSpawnIndex];
							PogsPool.SpawnPogAtPosition(type, position);
							presetSpawnIndex++;
						}
					}
				}
			}
		}
		#endregion
		
		#region Utils
		/// <summary>
		/// Finds the smallest column count i for which some row count j from i to 2i-1 gives i*j
		/// &gt;= objectCount, taking the first such j. For 10 objects, i=2 fails (at most 6) and
		/// i=3 gives 3x4, so GridSize is 12. For 0 objects the grid is 1x1.
		/// </summary>
		void CalculateGridSize(int objectCount) {
			// Resetting to -1 lets the outer loop detect a fit.
			GridSizeX = GridSizeY = -1;

			for(int i = 1; i < int.MaxValue; i++)
			{
				for(int j = i; j < i * 2; j++)
				{
					if(i * j >= objectCount)
					{
						GridSizeX = i;
						GridSizeY = j;
						break;
					}
				}
			
				if(GridSizeX != -1)
				{
					break;
				}
			}

			GridSize = GridSizeX * GridSizeY;
			GridUsed = new bool[GridSizeY, GridSizeX];
		}

		private bool CheckLevelDesignError(Dictionary<PogType, int> dist)
		{
			// Returns true only when every type is at NrPogsOfATypeMax or above; prod and devel
			// builds throw in that case instead of returning.
			bool maxedReached = true;
			foreach (var kvp in dist) {
				int nrOfPogs = kvp.Value;
				if(nrOfPogs < LevelsConfig.NrPogsOfATypeMax) {
					maxedReached = false;
					break;
				}
			}
			if (BuildConfig.IsProdOrDevel) {
				if(maxedReached) {
					throw new UnityException(string.Format("Level design error: cannot add more pogs, level={0}", LevelsController.CurrentLevelData.LevelName));
				}
			}
			return maxedReached;
		}
		#endregion
	}
}
