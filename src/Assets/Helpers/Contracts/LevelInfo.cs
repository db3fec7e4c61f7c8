namespace Assets.Helpers.Contracts
{
    /// <summary>
    /// One level of a pack and mode, and the builders of the keys that levels are stored under.
    /// Each builder has a prefix of its own, so no key clashes with another or with the old
    /// unlock keys such as "Hard_2".
    /// </summary>
    public class LevelInfo
    {
        public bool IsFirstNotPlayed { get; set; }
        public int Number { get; set; }
        public int PackId { get; set; }
        public int Stars { get; set; }
        public HardMode Mode { get; set; }

        /// <summary>The old per-level stars key (PlayerPrefs).</summary>
        public static string GetStarsLevelName(int packId, HardMode mode, int level)
        {
            return "Stars_" + packId + "_" + mode + "_" + level;
        }

        /// <summary>The key of a pack's and mode's stars array (ObscuredPrefs).</summary>
        public static string GetStarsModeName(int packId, HardMode mode)
        {
            return "Stars_" + packId + "_" + mode;
        }

        /// <summary>The key of an in-progress game (ObscuredPrefs).</summary>
        public static string GetSavedGameName(HardMode mode, int packId, bool isNew)
        {
            return "SavedGame_" + packId + "_" + mode + "_" + isNew;
        }

        /// <summary>The key of a pack's and mode's current level (PlayerPrefs).</summary>
        public static string GetCurrentLevel(HardMode mode, int packId)
        {
            return "CurrentLevel_" + packId + "_" + mode;
        }
    }
}
