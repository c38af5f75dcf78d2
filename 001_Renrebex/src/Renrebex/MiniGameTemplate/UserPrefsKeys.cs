namespace Renrebex.MiniGameTemplate
{
    public class UserPrefsKeys
    {
        public const string UserPrefsTutorialDone = "discslide.tutorialdone";
        public const string UserPrefsCurrentLevel = "discslide.currentLevel";
        public const string UserPrefsCurrentUserLevel = "discslide.currentUserLevel";
        public const string UserPrefsCurrentPlayingLevel = "discslide.currentPlayingLevel";
        public const string CellFillStartTimeKey = "discslide.cellFillStartTime";
        public const string NumOfFullCellsKey = "discslide.numOfFullCells";

        public const string LockObjects = "discslide.lockObjects";

        // Those are for debugging purposes and should never be shown to user.
        public const string ShowDebugInGame = "minigametemplate.showDebugInGame";
        public const string LogLevel = "minigametemplate.logLevel";
        public const string DebugToggleState = "minigametemplate.debugToggleState";

        ///// Keys used for dynamic difficulty
        public const string WonInARow = "discslide.wonInARow";
        public const string LostInARow = "discslide.lostInARow";
        public const string LostCount = "discslide.lostCount";
        public const string BonusMovesEnabled = "discslide.bonusMovesEnabled";

        public const string OutOfHeartsBonusSwitch = "discslide.outOfHeartsBonusSwitch";

        /// Key for storing the ID of last unlocked level
        public const string LastUnlockedLevelKey = "discslide.lastUnlockedLevel";

        /// Keys for version information
        public const string AppVersionMajor = "discslide.appVersionMajor";
        public const string AppVersionMinor = "discslide.appVersionMinor";
        public const string AppVersionMaintenance = "discslide.appVersionMaintenance";

        /// Keys for one time purchases
        public const string EnableAds = "discslide.enableAds";
        public const string RemoveAdsIos = "discslide.removeAdsIos";

        /// Keys for Rate App
        public const string RateAppLevel = "discslide.rateAppLevel";
    }
}
