/*
 * Reads JSON from Resources with Newtonsoft.Json and caches each deserialized object by path, then
 * answers per-world questions about levels, currency, buildings and purchases. Player data comes
 * from one save file, and each world's settings come from its own config, picked by indexing a
 * path array with the world's number. Building queries search the world configs in order to learn
 * which world owns an id, and level checks then read that world's player level. Cached objects are
 * handed out as the same instance each time, so a change made through one caller is seen by every
 * later call.
 */
using System.Collections.Generic;
using BrataRen.CityMerge.WorldArea;
using Newtonsoft.Json;
using UnityEngine;

namespace BrataRen.CityMerge.Data
{
    /// <summary>
    /// Reads the game's data from Resources and answers what the screens ask of it.
    /// </summary>
    public class DataProvider
    {
        public const string GIFT_BOX_SHOP_ID = "gift_box";

        /// <summary>
        /// GameController reads this same literal path through the registered DataProvider, so both
        /// get the one cached PlayerData instance.
        /// </summary>
        private const string PLAYER_DATA_PATH = "Data/defaultPlayerData";

        // Indexed by (int)WorldType.
        private static readonly string[] GameConfigPaths =
        {
            "Data/gameConfig", "Data/second_world_data", "Data/third_world_data"
        };

        /// <summary>
        /// Keyed by resource path, with values stored as object so one map holds every type; a path
        /// must always be asked for with the same T, or the cast on return throws.
        /// </summary>
        private readonly Dictionary<string, object> _loadedData = new Dictionary<string, object>();

        /// <summary>
        /// Loads the JSON at path once and hands back the same object after, so changes to it last.
        /// </summary>
        public T GetSingleData<T>(string path)
        {
            // On a miss the resource must exist, because Load returns null for a missing file and
            // reading its text then throws.
            if (!_loadedData.TryGetValue(path, out var data))
            {
                data = JsonConvert.DeserializeObject<T>(Resources.Load<TextAsset>(path).text);
                _loadedData[path] = data;
            }

            return (T) data;
        }

        /// <summary>
        /// Goes through the cache on every access, so it always reflects edits made to the shared
        /// instance.
        /// </summary>
        private PlayerData PlayerData
        {
            get { return GetSingleData<PlayerData>(PLAYER_DATA_PATH); }
        }

        /// <summary>
        /// The world's number indexes GameConfigPaths directly, so it must be 0 to 2.
        /// </summary>
        private GameConfig GetGameConfig(WorldType worldType)
        {
            return GetSingleData<GameConfig>(GameConfigPaths[(int) worldType]);
        }

        public int GetPlayerLevel(WorldType worldType)
        {
            return PlayerData.NewWorldData[(int) worldType].Level;
        }

        public int GetRealPlayerLevel(WorldType worldType)
        {
            return GetPlayerLevel(worldType) + 1;
        }

        public int GetExperienceRequired(int level, WorldType worldType)
        {
            // The level is an index into levelExperience, so a level at or past its length throws.
            return GetGameConfig(worldType).levelExperience[level];
        }

        public bool HasReachedMaxLevel(WorldType worldType)
        {
            // With five entries (indices 0 to 4), a stored level of 4 gives 4 + 1 >= 5, so the
            // last index counts as the max level.
            return GetPlayerLevel(worldType) + 1 >= GetGameConfig(worldType).levelExperience.Length;
        }

        public double GetPlayerSoftCurrency(WorldType worldType)
        {
            return PlayerData.NewWorldData[(int) worldType].Currency;
        }

        /// <summary>
        /// The buildings of that type in the world's config, in data order; the active world's by
        /// default.
        /// </summary>
        public List<BuildingVO> GetAllPurchasableBuildingsOfType(BuildingType type, WorldType? worldType = null)
        {
            // A null world falls back to World.ActiveWorld as it is at the moment of the call;
            // FindAll keeps the config's order.
            return GetGameConfig(worldType ?? World.ActiveWorld).buildings.FindAll(building => building.type == type);
        }

        public float GetPurchaseCostOfBuildingId(string id)
        {
            return FindBuilding(id, out _).cost;
        }

        public bool HasMetPurchaseConditionForBuildingId(string id)
        {
            // The world comes from the building's own config, not the active world.
            var building = FindBuilding(id, out var worldType);
            // Compares the shown level: a stored level of 2 is shown as 3, which meets a
            // requiredLevel of 3.
            return GetRealPlayerLevel(worldType) >= building.requiredLevel;
        }

        public bool IsBuildingUnlocked(string id)
        {
            // Called only for the world it yields; an unknown id throws KeyNotFoundException
            // before the unlocked list is read.
            FindBuilding(id, out var worldType);
            return PlayerData.NewWorldData[(int) worldType].UnlockedBuildings.Contains(id);
        }

        private BuildingVO FindBuilding(string id, out WorldType worldType)
        {
            // The out parameter is the loop variable, so on return it names the world that holds
            // the id; the worlds are searched First to Third and the first match wins, so the same
            // id in a later world is never reached.
            for (worldType = WorldType.First; worldType <= WorldType.Third; worldType++)
            {
                var building = GetGameConfig(worldType).buildings.Find(b => b.id == id);
                if (building != null)
                {
                    return building;
                }
            }

            throw new KeyNotFoundException("No building with id " + id);
        }

        public bool IsRemoveAds()
        {
            return HasPurchased("remove_ads");
        }

        public bool HasPurchasedDropIncrease()
        {
            return HasPurchased("permanent_crate_2x");
        }

        public bool HasPurchasedMoreMystery()
        {
            return HasPurchased("permanent_mystery_chance");
        }

        public bool HasPurchasedTierTwoBetterCratesIncrease()
        {
            return HasPurchased("permanent_crate_tier2");
        }

        public bool HasPurchasedTierThreeBetterCratesIncrease()
        {
            return HasPurchased("permanent_crate_tier3");
        }

        public bool HasPurchasedTierFourBetterCratesIncrease()
        {
            return HasPurchased("permanent_crate_tier4");
        }

        public bool HasPurchasedTierFiveBetterCratesIncrease()
        {
            return HasPurchased("permanent_crate_tier5");
        }

        public bool HasPurchasedTierSixBetterCratesIncrease()
        {
            return HasPurchased("permanent_crate_tier6");
        }

        public bool HasPurchasedStarterpack()
        {
            return HasPurchased("starterpack");
        }

        private bool HasPurchased(string id)
        {
            // Every purchase check above wraps one fixed id and comes here, which does an exact,
            // case-sensitive match against the saved list.
            return PlayerData.PurchasedIds.Contains(id);
        }

        public MysteryBoxVO GetMysteryBoxDataOfType(string id)
        {
            // Reads only the first world's config, the only one whose mystery boxes are filled; it
            // returns null when no box has the id.
            return GetGameConfig(WorldType.First).mysteryBoxes.Find(box => box.id == id);
        }
    }
}
