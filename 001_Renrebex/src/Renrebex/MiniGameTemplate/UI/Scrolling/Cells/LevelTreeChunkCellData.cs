/*
 * Carries what one level-tree chunk cell needs: its chunk index, the level values, number sprites,
 * and the shared Tom and clouds controllers. SetCurrentLevelAndRemoveAnimatedClouds changes the
 * current level and can drop the clouds reference, then calls UpdateCellController.
 */
using Renrebex.MiniGameTemplate.UI.LevelTree;
using Renrebex.UI;
using System.Collections.Generic;
using UnityEngine;

namespace Renrebex.MiniGameTemplate.UI.Scrolling.Cells
{
    public class LevelTreeChunkCellData : AbstractCellData
    {

        public LevelTreeChunkCellData(int chunk, LevelTreeTomAnimationController tomController, int currentLevel, int userLevel, int maxLevel, CloudsController cloudsController, List<Sprite> lockedNumberSprites, List<Sprite> unlockedNumberSprites)
        {
            Chunk = chunk;
            TomController = tomController;
            CurrentLevel = currentLevel;
            UserLevel = userLevel;
            MaxLevel = maxLevel;
            CloudsController = cloudsController;
            LockedNumberSprites = lockedNumberSprites;
            UnlockedNumberSprites = unlockedNumberSprites;
        }

        /// <summary>
        /// Zero-based chunk index; the cell controller multiplies it by ten to get its first level.
        /// </summary>
        public int Chunk { get; private set; }
        public LevelTreeTomAnimationController TomController { get; private set; }
        public int CurrentLevel { get; private set; }
        public int UserLevel { get; private set; }
        /// <summary>
        /// Buttons whose level is above this value are deactivated.
        /// </summary>
        public int MaxLevel { get; private set; }
        /// <summary>
        /// When null, the cell skips showing clouds and subscribes no clouds despawn handler.
        /// </summary>
        public CloudsController CloudsController { get; private set; }
        public List<Sprite> LockedNumberSprites { get; private set; }
        public List<Sprite> UnlockedNumberSprites { get; private set; }

        public void SetCurrentLevelAndRemoveAnimatedClouds(int currentLevel, CloudsController animatedCloudsRef)
        {
            CurrentLevel = currentLevel;
            // The reference is cleared only when it is the same object as animatedCloudsRef; any
            // other clouds controller stays in place.
            if (CloudsController == animatedCloudsRef) CloudsController = null;
            UpdateCellController();
        }


    }
}
