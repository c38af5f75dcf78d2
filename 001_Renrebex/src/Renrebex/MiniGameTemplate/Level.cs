/*
 * Describes each scene the app can open by name, enum value and folder path, and looks one up by
 * name. GetLevel searches only All, so a scene left out of it, such as TestScene, returns null.
 */
namespace Renrebex.MiniGameTemplate 
{
	public class Level
    {
		public enum LevelEnum
        {
			Menu,
            Preferences,
            DiscSlide,
            LevelTree,
            TestScene,
            Privacy,
            Last
		}

        /// <summary>
        /// Static initializers run in textual order, so this field must stay above the instances
        /// that read it through the two-argument constructor. Changing it later does not alter the
        /// Path those instances already stored.
        /// </summary>
        public static string BaseSceneFolder = "Assets/Scenes/";

        public static readonly Level Menu = new Level("Menu", LevelEnum.Menu);
        public static readonly Level Preferences = new Level("Preferences", LevelEnum.Preferences);
        public static readonly Level DiscSlide = new Level("DiscSlide", LevelEnum.DiscSlide, "Assets/MiniGames/DiscSlide/");
        public static readonly Level LevelTree = new Level("LevelTree", LevelEnum.LevelTree);
        public static readonly Level TestScene = new Level("TestScene", LevelEnum.TestScene);
        public static readonly Level Privacy = new Level("Privacy", LevelEnum.Privacy);

        // add levels here...
        public static readonly Level[] All = new Level[]
        {
            Menu,
            Preferences,
            DiscSlide,
            LevelTree,
            Privacy,
        };


        public Level(string name, LevelEnum value) : this(name, value, BaseSceneFolder)
        {
        }

		public Level(string name, LevelEnum value, string path)
        {
            Name = name;
            Value = value;
            Path = path;
        }

        public string Name { get; set; }


        public string Path { get; set; }


        public LevelEnum Value { get; set; }


        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Exact, case-sensitive match on Name; returns null when nothing matches.
        /// </summary>
        public static Level GetLevel(string levelName)
        {
            for (int i = 0; i < All.Length; i++)
            {
                if (levelName == All[i].Name)
                {
                    return All[i];
                }
            }

            return null;
        }
    }
}
