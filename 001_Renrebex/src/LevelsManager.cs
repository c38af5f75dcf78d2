/*
 * Loads the LevelsConfig asset from its resource path, asserts that it exists, and builds a
 * LevelsController from it. Init must run before any other member is used. GetLevel and LevelCount
 * read only the authored Levels list, never the generated endless list.
 */
using UnityEngine;
using Renrebex.MiniGame.DiscSlide;
using Renrebex.Util;

public class LevelsManager
{
    private const string LevelsConfigPrefabPath = "LevelsManager/LevelsConfig";

    public LevelsController LevelsController { get; private set; }

    public void Init()
    {
        LevelsConfig = ResourceManager.Load<LevelsConfig>(LevelsConfigPrefabPath);
        Assert.NotNull(LevelsConfig, string.Format("{0} not found!", LevelsConfigPrefabPath));
        LevelsConfig.Initialize();

        LevelsController = new LevelsController();
        LevelsController.Initialize(LevelsConfig);
    }

    public LevelsConfig LevelsConfig { get; private set; }

    public int LevelCount
    {
        get
        {
            return LevelsConfig.Levels.Count;
        }
    }

    public LevelData GetLevel(int index)
    {
        return LevelsConfig.Levels[index];
    }
}
