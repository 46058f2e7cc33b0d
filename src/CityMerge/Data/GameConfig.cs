using System.Collections.Generic;

namespace BrataRen.CityMerge.Data
{
    /// <summary>
    /// A world's settings: "Data/gameConfig", "Data/second_world_data" or "Data/third_world_data".
    /// </summary>
    public class GameConfig
    {
        /// <summary>
        /// Seconds between two crates.
        /// </summary>
        public float crateSpawnTime;

        /// <summary>
        /// The experience needed for each zero-based level; the last entry is the max level.
        /// </summary>
        public int[] levelExperience;

        public List<BuildingVO> buildings = new List<BuildingVO>();

        /// <summary>
        /// Only in the first world's config.
        /// </summary>
        public List<MysteryBoxVO> mysteryBoxes = new List<MysteryBoxVO>();
    }

    public class BuildingVO
    {
        public string id;
        public string name;
        public BuildingType type;
        public float cost;

        /// <summary>
        /// The shown level of the building's world that its purchase needs.
        /// </summary>
        public int requiredLevel;
    }

    public class MysteryBoxVO
    {
        public string id;
        public string name;
        public float cost;
    }
}
