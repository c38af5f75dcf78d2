/*
 * Fills one scrolling-list cell with a block of ten consecutive levels, each button linked to the
 * one before it. UpdateCell reads a LevelTreeChunkCellData, sets every button's level and state,
 * and hides buttons past MaxLevel. If the shared Tom controller and clouds belong to this chunk,
 * it moves them into this cell. It also subscribes OnDespawn handlers that hide them and reparent
 * them again when the cell despawns.
 */
using Renrebex.MiniGameTemplate.UI.LevelTree;
using Renrebex.UI;
using UnityEngine;

namespace Renrebex.MiniGameTemplate.UI.Scrolling.Cells
{
    public class LevelTreeChunkCellController : AbstractCellController
    {

        [SerializeField]
        LevelButton[] LevelButtons;

        [SerializeField]
        RectTransform PreviousLevelRectTransform;

        [SerializeField]
        RectTransform CloudContainerRectTransform;


        public override void UpdateCell(AbstractCellData data)
        {
            base.UpdateCell(data);
            var chunkData = data as LevelTreeChunkCellData;
            var numberOfLevels = LevelButtons.Length;
            var activeChunk = chunkData.Chunk;
            // Chunk is zero-based, so chunk 2 shows levels 21 to 30.
            var firstLevelIndex = activeChunk * 10;

            var levelNumber = firstLevelIndex + 1;
            LevelButtons[0].SetData(levelNumber, chunkData.CurrentLevel, chunkData.UserLevel, chunkData.LockedNumberSprites, chunkData.UnlockedNumberSprites);
            // The first chunk has no earlier level to link to; later chunks link their first
            // button to PreviousLevelRectTransform.
            if (activeChunk == 0) LevelButtons[0].ConnectLines(null);
            else LevelButtons[0].ConnectLines(PreviousLevelRectTransform);
            for (int i = 0; i < numberOfLevels; i++)
            {
                levelNumber = firstLevelIndex + i + 1;

                if (levelNumber > chunkData.MaxLevel)
                {
                    LevelButtons[i].gameObject.SetActive(false);
                } else
                {
                    LevelButtons[i].gameObject.SetActive(true);
                }

                // Button 0 already got its data and lines above, so this step only sets its
                // visibility.
                if (i == 0) continue;
                LevelButtons[i].SetData(levelNumber, chunkData.CurrentLevel, chunkData.UserLevel, chunkData.LockedNumberSprites, chunkData.UnlockedNumberSprites);
                LevelButtons[i].ConnectLines(LevelButtons[i - 1].transform as RectTransform);
            }

            var activatedLevelIndex = chunkData.CurrentLevel - 1;
            // Removing the handler before adding it keeps repeated updates from stacking it, and
            // drops it when Tom is no longer in this chunk.
            data.OnDespawn -= OnDespawnHideAngela;
            // Example: CurrentLevel 23 gives index 22; 22 / 10 = 2, so Tom goes on button 2 of
            // chunk 2.
            if (activatedLevelIndex / 10 == activeChunk)
            {
                var tom = chunkData.TomController;
                tom.GetAtlasImage().SetActive(true);
                var button = LevelButtons[activatedLevelIndex % 10];
                tom.transform.SetParent(button.ButtonImageRectTransform.parent.parent, false);
                (tom.transform as RectTransform).anchoredPosition = Vector2.up * LevelTreeUiController.TomYOffset;

                data.OnDespawn += OnDespawnHideAngela;
            }

            data.OnDespawn -= OnDespawnHideClouds;
            if (chunkData.CloudsController != null)
            {
                chunkData.CloudsController.Show();
                chunkData.CloudsController.transform.SetParent(CloudContainerRectTransform, false);
                data.OnDespawn += OnDespawnHideClouds;
            }
        }

        void OnDespawnHideAngela(AbstractCellData data)
        {
            var chunkData = data as LevelTreeChunkCellData;
            var tom = chunkData.TomController;
            tom.GetAtlasImage().SetActive(false);
            var imageTransform = tom.GetAtlasImage().transform;
            // Tom is parented back under its own atlas image once this cell no longer shows it.
            tom.transform.SetParent(imageTransform, false);
        }

        void OnDespawnHideClouds(AbstractCellData data)
        {
            var chunkData = data as LevelTreeChunkCellData;
            chunkData.CloudsController.Hide();
            chunkData.CloudsController.transform.SetParent(chunkData.CloudsController.GetCanvas().transform, false);
        }

        public RectTransform GetButton(int level)
        {
            return GetButtonComponent(level).transform as RectTransform;
        }

        public LevelButton GetButtonComponent(int level)
        {
            // Level must be one-based: level 23 maps to slot (22 % 10) = 2, and level 30 maps to
            // slot 9.
            return LevelButtons[(level - 1) % 10];
        }
    }
}
