/*
 * Picks spawn positions for level items on a grid laid over the play area. A random free cell is
 * chosen, marked used, and its center is jittered within the cell so items keep apart. Pickups
 * claim their cell only once accepted. They are rejected and retried by recursion when too close
 * to an edge or to a position stored in SpawnedSpliterPositions, and the required distance eases
 * by one percent per retry. The static fields carry the retry state across those recursive calls.
 */
using Renrebex.Util;
using UnityEngine;

namespace Renrebex.MiniGame.DiscSlide {
    public class Utils {

        public static string Tag = "Utils";

        /// <summary>
        /// Counts retries of the current placement; a first call resets it to 0.
        /// </summary>
        private static int NrRecursiveCalls = 0;
        private static float SplitterPositionSeekMinDistanceReduction = 1f;
        /// <summary>
        /// The jitter margin is 1.1 times a pog's diameter. It is read from GameController when the
        /// class is first used, so a later PogRadius change does not update it.
        /// </summary>
        private static float ItemPositionThreshold = GameController.Instance.PogRadius * 2f * 1.1f;
        private static float MinSpliterDistance = 1.6f;
        private static float SpliterEdgeRatio = 1.8f;

        public static Vector3 GetRandomItemPosition(bool isPickup = false, bool isFirst = true) {

            if (isFirst) {
                NrRecursiveCalls = 0;
            }
            else {
                NrRecursiveCalls++;
            }

            float lowestPosX = GameController.Instance.minX;
            float highestPosX = GameController.Instance.maxX;
            float lowestPosY = GameController.Instance.minY;
            float highestPosY = GameController.Instance.maxY;

            float gridCellWidth = (highestPosX - lowestPosX) / GameController.Instance.LevelGenerator.GridSizeX;
            float gridCellHeight = (highestPosY - lowestPosY) / GameController.Instance.LevelGenerator.GridSizeY;

            int resultPosIndexX = -1;
            int resultPosIndexY = -1;

            int freeCells = GameController.Instance.LevelGenerator.GridSize - GameController.Instance.LevelGenerator.ObjectsUsed;

            // Selects which free cell to take, counted in row order. The Max guard keeps the
            // random range from going negative when no cells remain free.
            int nthFreeCell = StaticRandom.Next(0, Mathf.Max(0, freeCells));

            // Walks the cells row by row, skipping used ones and counting nthFreeCell down. The
            // cell where it reaches 0 is chosen, and setting it to -1 stops further matches.
            // Example: nthFreeCell 2 with cells 0 and 3 of the first row used counts cells 1, 2
            // and 4 as 2, 1 and 0, so cell 4 is chosen.
            for (int y = 0; y < GameController.Instance.LevelGenerator.GridSizeY; ++y) {
                for (int x = 0; x < GameController.Instance.LevelGenerator.GridSizeX; ++x) {
                    if (GameController.Instance.LevelGenerator.GridUsed[y, x]) {
                        continue;
                    }

                    if (nthFreeCell == 0) {

                        // Pickups leave the cell free here and claim it only once their position
                        // is accepted below.
                        if (!isPickup) {
                            GameController.Instance.LevelGenerator.GridUsed[y, x] = true;
                        }                        
                        resultPosIndexY = y;
                        resultPosIndexX = x;
                        nthFreeCell = -1;
                    }
                    else {
                        nthFreeCell--;
                    }
                }
            }

            // The cell center is computed from its indices. Example: an area from -5 to 5 split
            // into 5 columns gives width 2, so column 1 is centered at -5 + 2 + 1 = -2.
            float posX = lowestPosX + resultPosIndexX * gridCellWidth + gridCellWidth / 2;
            float posY = lowestPosY + resultPosIndexY * gridCellHeight + gridCellHeight / 2;
            
            // Apply randomized threshold
            float halfHorizontalThreshold = gridCellWidth / 2 - ItemPositionThreshold/2;
            // The jitter keeps the item at least half of ItemPositionThreshold inside the cell
            // edges. If a cell is too small on either axis, jitter is turned off on both.
            float halfVerticalThreshold = gridCellHeight/ 2  - ItemPositionThreshold/2;

            if (halfHorizontalThreshold < 0 || halfVerticalThreshold < 0) {
                halfHorizontalThreshold = 0;
                halfVerticalThreshold = 0;
            }

            posX += StaticRandom.NextFloat(-halfHorizontalThreshold, halfHorizontalThreshold);
            posY += StaticRandom.NextFloat(-halfVerticalThreshold, halfVerticalThreshold);
            
            Vector3 resultPos = new Vector3 (posX, posY, 0);

            // Handle Splitter logic if given position is too close to the edge and too close to other Splitter pickups
            if (isPickup) {

                // A first call restarts the tolerance at full strength, and each retry lowers it
                // by 1 percent. After 10 retries the required distance is 1.6 × 0.99^10 ≈ 1.45.
                if (isFirst) {
                    SplitterPositionSeekMinDistanceReduction = 1f;
                }
                else {
                    SplitterPositionSeekMinDistanceReduction *= 0.99f;
                }

                // 1. check for smallest distance between all splitters and current
                float minDistance = float.MaxValue;
                // With no stored positions, minDistance stays at float.MaxValue and only the edges
                // matter.
                foreach (Vector3 pos in GameController.Instance.LevelGenerator.SpawnedSpliterPositions) {
                    if (Vector3.Distance(pos, resultPos) < minDistance) {
                            minDistance = Vector3.Distance(pos, resultPos);
                    }
                }

                // 2. Calculate ratio from edge of game area and current position
                float horizontalRatioLeft = (posX - lowestPosX)  * SpliterEdgeRatio;
                float horizontalRatioRight = (highestPosX - posX)  * SpliterEdgeRatio;
                float verticalRatioDown = (posY - lowestPosY)  * SpliterEdgeRatio;
                float verticalRatioTop = (highestPosY - posY)  * SpliterEdgeRatio;

                // 3. Choose the smalest distance
                float minDist = Mathf.Min(minDistance, horizontalRatioLeft, horizontalRatioRight, verticalRatioDown, verticalRatioTop);

                // 4. try again if too small distances
                if (minDist < MinSpliterDistance * SplitterPositionSeekMinDistanceReduction) {
                    // A retry draws a fresh random cell. The rejected cell was never marked used,
                    // so it may be drawn again.
                    resultPos = GetRandomItemPosition(true, false);
                }
                else { // 5.keep position if distance is large enough
                    GameController.Instance.LevelGenerator.GridUsed[resultPosIndexY, resultPosIndexX] = true;
                    GameController.Instance.LevelGenerator.SpawnedSpliterPositions.Add(resultPos);
                }
            }

            // ObjectsUsed grows only on the outer call, never on recursive retries, which keeps it
            // in step with freeCells above.
            if (isFirst || !isPickup) {
                GameController.Instance.LevelGenerator.ObjectsUsed++;
            }
            return resultPos;
        }
    }
}
