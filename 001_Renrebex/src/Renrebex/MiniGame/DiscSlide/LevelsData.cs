/*
 * Describes one level as serializable data: general settings, ranges for random levels, a move
 * count for custom levels, and lists of spawn records for pogs, pickups and barrier walls. The
 * helper methods keep those lists in step with live scene objects. A controller's SpawnData is the
 * same object that sits in the level's list, so AddItemDataToLevel registers it, the Save methods
 * copy transform and type into it, and the Remove methods find it again by reference. Clone builds
 * a copy with fresh lists and cloned records.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Renrebex.MiniGame.DiscSlide
{
    [Serializable]
    public class LevelData
    {
        [Header("GENERAL")]
        public string LevelName;
		public LevelType Type;
        public LevelIcon LevelIcon;
        public int KillerLevelMovesModifier;
        public int KillerLevelRank;
        [Header("----- RANDOM LEVEL -----")]
        public int NrDifferentTypes;
        public int AmountMin;
        public int AmountMax;
        public int NrMovesMin;
        public int NrMovesMax;

        [Header("----- CUSTOM LEVEL -----")]
        public int NumOfMoves;

        public List<PickupRandomSpawnData> PickupsToSpawnRandomly = new List<PickupRandomSpawnData>();
        public List<PickupSpawnData> PickupsToSpawn = new List<PickupSpawnData>();

        public List<PogSpawnData> PogsToSpawn = new List<PogSpawnData>();

        public List<BarrierWallSpawnData> BarrierWallsToSpawn = new List<BarrierWallSpawnData>();


        public virtual string Tag
        {
            get
            {
                return GetType().Name;
            }
        }

	    /// <summary>
	    /// Position in LevelsConfig.Levels plus one, found by reference because LevelData does not
	    /// override Equals; a level not in that list yields 0, since IndexOf returns -1.
	    /// </summary>
	    public int LevelNumber
		{
			get
			{
			    return GameController.Instance.LevelsManager.LevelsConfig.Levels.IndexOf(this) + 1;
			}
		}

	    /// <summary>
	    /// LevelName must be a word, a space and an integer: "Level 12" splits into "Level" and
	    /// "12" and returns 12. A name with no second word, or a non-numeric one, throws.
	    /// </summary>
	    public int LevelNumberFromName
	    {
	        get
	        {
	            return int.Parse(LevelName.Split(' ')[1]);
	        }
	    }

        public override string ToString()
        {
            return string.Format(
                "[LevelData] Type={0} LevelName={1} NumOfMoves={2} PickupsToSpawnRandomly={3}",
                Type, LevelName, NumOfMoves, PickupsToSpawnRandomly
            );
        }

		/// <summary>
		/// Every spawn record is cloned into new lists, so editing the copy's lists or records
		/// leaves this level untouched. NumOfMoves is not copied; the copy always gets 999999.
		/// </summary>
		public LevelData Clone()
		{
			LevelData newLevelData = new LevelData();
			newLevelData.LevelName = LevelName;
			newLevelData.Type = Type;
			newLevelData.LevelIcon = LevelIcon;
			newLevelData.KillerLevelMovesModifier = KillerLevelMovesModifier;
			newLevelData.KillerLevelRank = KillerLevelRank;
			newLevelData.NrDifferentTypes = NrDifferentTypes;
			newLevelData.AmountMin = AmountMin;
            newLevelData.AmountMax = AmountMax;

            newLevelData.NrMovesMin = NrMovesMin;
            newLevelData.NrMovesMax = NrMovesMax;
            newLevelData.NumOfMoves = 999999;

			newLevelData.PickupsToSpawnRandomly = new List<PickupRandomSpawnData>();
		    foreach (var pickupRandomSpawnData in PickupsToSpawnRandomly)
		    {
                newLevelData.PickupsToSpawnRandomly.Add(pickupRandomSpawnData.Clone()); 
		    }

		    newLevelData.PickupsToSpawn = new List<PickupSpawnData>();
		    foreach (var pickupSpawnData in PickupsToSpawn)
		    {
                newLevelData.PickupsToSpawn.Add(pickupSpawnData.Clone()); 
		    }

            newLevelData.PogsToSpawn = new List<PogSpawnData>();
            foreach (var pogSpawnData in PogsToSpawn)
            {
                newLevelData.PogsToSpawn.Add(pogSpawnData.Clone());
            }

            newLevelData.BarrierWallsToSpawn = new List<BarrierWallSpawnData>();
            foreach (var barrierWallSpawnData in BarrierWallsToSpawn)
            {
                newLevelData.BarrierWallsToSpawn.Add(barrierWallSpawnData.Clone());
            }

			return newLevelData;
		}

	    /// <summary>
	    /// The id is a position in the array returned by Enum.GetValues, which is sorted by
	    /// unsigned underlying value; it is not the enum value itself. An id outside that array
	    /// throws IndexOutOfRangeException.
	    /// </summary>
	    public static LevelType GetLevelTypeById(int id)
	    {
	        var allLevelTypes = Enum.GetValues(typeof(LevelType));
	        return (LevelType) allLevelTypes.GetValue(id);
	    }

        public void SetLevelType(int index)
        {
            Type = GetLevelTypeById(index);
        }

        /// <summary>
        /// Stores the controller's own SpawnData object, not a copy, so later Save calls on that
        /// controller change this list directly. Items of any other type are ignored.
        /// </summary>
        public void AddItemDataToLevel(Item item)
        {
            if (item is PogController)
            {
                var pog = item as PogController;
                PogsToSpawn.Add(pog.SpawnData);
            }
            else if (item is PickupController)
            {
                var pickup = item as PickupController;
                PickupsToSpawn.Add(pickup.SpawnData);
            }
            else if (item is BarrierWallController)
            {
                var barrierWall = item as BarrierWallController;
                BarrierWallsToSpawn.Add(barrierWall.SpawnData);
            }
        }

        /// <summary>
        /// The pog's SpawnData must be in PogsToSpawn by reference. Otherwise IndexOf gives -1 and
        /// RemoveAt throws ArgumentOutOfRangeException; the two Remove methods below follow the
        /// same rule.
        /// </summary>
        public void RemovePogFromLevel(PogController pog)
        {
            int index = PogsToSpawn.IndexOf(pog.SpawnData);
            PogsToSpawn.RemoveAt(index);
        }

        public void RemovePickupFromLevel(PickupController pickup)
        {
            int index = PickupsToSpawn.IndexOf(pickup.SpawnData);
            PickupsToSpawn.RemoveAt(index);
        }

        public void RemoveBarrierWallFromLevel(BarrierWallController barrierWall)
        {
            int index = BarrierWallsToSpawn.IndexOf(barrierWall.SpawnData);
            BarrierWallsToSpawn.RemoveAt(index);
        }

        /// <summary>
        /// Writes the pog's current world position, type and ice level into its SpawnData;
        /// ResetSelectedPog does the reverse.
        /// </summary>
        public static void SavePogData(PogController pog)
        {
            pog.SpawnData.Position = pog.transform.position;
            pog.SpawnData.Type = pog.CurrentPogType;
            pog.SpawnData.IceLevel = pog.IceLevel;
        }

        public static void SavePickupData(PickupController pickup)
        {
            // Position is the world position, while Scale is taken from localScale.
            pickup.SpawnData.Position = pickup.transform.position;
            pickup.SpawnData.Scale = pickup.transform.localScale;
            pickup.SpawnData.Type = pickup.Type;
        }

        public static void SaveBarrierWallData(BarrierWallController barrierWall)
        {
            barrierWall.SpawnData.Position = barrierWall.transform.position;
            barrierWall.SpawnData.Scale = barrierWall.transform.localScale;
            barrierWall.SpawnData.Rotation = barrierWall.transform.rotation;
            barrierWall.SpawnData.Type = barrierWall.Type;
        }

        public static void ResetSelectedPog(PogController pog)
        {
            pog.transform.position = pog.SpawnData.Position;
            pog.SetPogType(pog.SpawnData.Type);
            pog.SetIceLevel(pog.SpawnData.IceLevel);
        }
    }

    public class SpawnData
    {
        [HideInInspector]
        public Item ItemRef;
        public Vector3 Position;

        public SpawnData()
        {
        }

        /// <summary>
        /// Copies only Position; ItemRef is left null on the copy.
        /// </summary>
        public SpawnData Clone()
        {
            return new SpawnData { Position = Position };
        }
    }

    [Serializable]
    public class PogSpawnData : SpawnData
    {
        public PogType Type;
        public int IceLevel;

        public PogSpawnData()
        {
        }

        /// <summary>
        /// Declared with new, so it hides the base Clone rather than overriding it. A call through
        /// a SpawnData-typed reference runs the base version and returns a plain SpawnData holding
        /// only Position.
        /// </summary>
        public new PogSpawnData Clone()
        {
            return new PogSpawnData { Position = Position, Type = Type, IceLevel = IceLevel };
        }
    }

    [Serializable]
    public class PickupRandomSpawnData
    {
        public PickupType Type;
        public int Count = 1;

        public PickupRandomSpawnData()
        {
        }

        public PickupRandomSpawnData Clone()
        {
            return new PickupRandomSpawnData { Type = Type, Count = Count };
        }
    }

    [Serializable]
    public class PickupSpawnData : SpawnData
    {
        public PickupType Type;
        /// <summary>
        /// Defaults to Vector3.one, whereas BarrierWallSpawnData.Scale has no initializer.
        /// </summary>
        public Vector3 Scale = Vector3.one;

        public PickupSpawnData()
        {
        }

        public new PickupSpawnData Clone()
        {
            return new PickupSpawnData { Position = Position, Scale = Scale, Type = Type };
        }
    }

    [Serializable]
    public class BarrierWallSpawnData : SpawnData
    {
        public Vector3 Scale;
        public Quaternion Rotation;
        public BarrierWallType Type;

        public BarrierWallSpawnData()
        {
        }

        public new BarrierWallSpawnData Clone()
        {
            return new BarrierWallSpawnData { Position = Position, Scale = Scale, Rotation = Rotation, Type = Type };
        }
    }
}
