/*
 * Builds LevelUpData for a level number, and Init needs LevelsManager to be initialized already.
 * PrepareCurrentUserLevel resets CurrentPlayingLevel to -1 and raises the stored playing level to
 * at least 1, so a stored 0 prepares level 1.
 */
using Renrebex.MiniGame.DiscSlide;
using Renrebex.MiniGameTemplate;
using Renrebex.MiniGameTemplate.UI.Scene;
using UnityEngine;

public class LevelUpHelper
{
    private LevelsController LevelsController;
    
    public void Init()
    {
        LevelsController = Main.Instance.LevelsManager.LevelsController;
    }

    public LevelUpData PrepareCurrentUserLevel(bool isPreview = true)
    {
        LevelsController.CurrentPlayingLevel = -1;
        return PrepareUserLevel(Mathf.Max(LevelsController.GetStoredPlayingLevel(), 1), isPreview);
    }

    public LevelUpData PrepareUserLevel(int level, bool isPreview)
    {
        return PrepareUserLevel(level - 1, level, isPreview);
    }

    public LevelUpData PrepareUserLevel(int oldLevel, int newLevel, bool isPreview)
    {
        return new LevelUpData(newLevel, isPreview);
    }
}
