using System.Collections.Generic;

namespace BrataRen.CityMerge.Data
{
    /// <summary>
    /// The player's save, read from "Data/defaultPlayerData".
    /// </summary>
    public class PlayerData
    {
        /// <summary>
        /// One entry per world, indexed by (int)WorldType.
        /// </summary>
        public NewWorldData[] NewWorldData;

        public BetterCrateType BetterCrateType;
        public bool MusicEnabled;
        public bool AudioEnabled;
        public StarterPackData StarterPackData = new StarterPackData();

        /// <summary>
        /// The ids of the store items the player has bought.
        /// </summary>
        public List<string> PurchasedIds = new List<string>();
    }

    public class NewWorldData
    {
        /// <summary>
        /// Zero-based; the level shown is one more.
        /// </summary>
        public int Level;

        public int Experience;
        public double Currency;

        /// <summary>
        /// The step of the rewarded-video rotation.
        /// </summary>
        public int RewardedState;

        /// <summary>
        /// DateTime ticks of the moment the rewarded-video cooldown ends.
        /// </summary>
        public long RewardedVideoTime;

        public List<string> UnlockedBuildings = new List<string>();
    }

    public class StarterPackData
    {
        public StarterPackState State;
    }

    public enum StarterPackState
    {
        NotStarted,
        Started,
        LastChance,
        Ended
    }
}
