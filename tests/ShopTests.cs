/*
 * Checks the first world's building shop. From the level, currency, unlocked houses,
 * rewarded-video step and crate tier in player data, the context builds a list of building
 * entries. Each entry's state, cost and path is read back by index, and States collects the six
 * house states in order.
 */
using System;
using System.Linq;
using BrataRen.CityMerge;
using BrataRen.CityMerge.WorldArea;
using Xunit;
using static GameDataContext;

namespace CityMerge.Tests
{
    public class ShopTests : GameTest
    {
        // Shown level 4 in the first world, the given houses unlocked; house_1 to house_6 cost 100,
        // 500, 2000, 8000, 30000 and 120000 and need the levels 1, 1, 2, 3, 4 and 5.
        private void UnlockHouses(int count, double currency = 5000)
        {
            // Stored level 3 is shown as level 4, which decides which houses are locked.
            WorldData(WorldType.First).Level = 3;
            WorldData(WorldType.First).Currency = currency;
            WorldData(WorldType.First).UnlockedBuildings = Enumerable.Range(1, count).Select(i => "house_" + i).ToList();
        }

        private static string[] States()
        {
            return Enumerable.Range(0, 6).Select(i => Value<string>(SHOP_BUILDING_LIST_KEY + "." + i + ".state")).ToArray();
        }

        [Fact]
        public void ShopShowsEachBuildingsCostAndStateWithOneRewardedSlot()
        {
            UnlockHouses(6);

            Context.UpdateAllShopDataForAllBuildingTypes();
            Assert.Equal("Clock Tower", Value<string>(SHOP_BUILDING_LIST_KEY + ".0.name"));

            Context.UpdateAllShopDataForBuildingType(BuildingType.House);
            Context.RefreshShopTabState(BuildingType.House);

            // With 5000 currency at shown level 4, house_1 and house_2 are purchasable and house_3
            // takes the rewarded slot. house_4 and house_5 cost more than 5000, and house_6 needs
            // level 5, so it is locked.
            Assert.Equal(new[]
            {
                "purchasable", "purchasable", "unlockedRewardedVideo", "unlockedNotPurchasable",
                "unlockedNotPurchasable", "locked"
            }, States());
            Assert.Equal(string.Join(",", Enumerable.Range(0, 6).Select(i => SHOP_BUILDING_LIST_KEY + "." + i)),
                Value<string>(SHOP_ITEM_LIST_KEY));
            Assert.Equal("2K", Value<string>(SHOP_BUILDING_LIST_KEY + ".2.shopCost"));
            Assert.Equal("120K", Value<string>(SHOP_BUILDING_LIST_KEY + ".5.shopCost"));
            Assert.True(Value<bool>("shop.hasHouse"));
            // Both counts are five of the six houses, and the second world's shops count zero.
            Assert.Equal(5, Context.GetPurchasableBuildingsCount(BuildingType.House, WorldType.First).Count);
            Assert.Equal(5, Context.GetAvailableBuildingsCount(BuildingType.House, WorldType.First));
            Assert.Equal(0, Context.GetAvailableBuildingsCount(BuildingType.Shop, WorldType.Second));
        }

        [Theory]
        [InlineData(2, 0, -1)] // two open: no rewarded slot
        [InlineData(5, 1, 3)] // Mid in its cooldown window: the fourth open building
        [InlineData(5, 4, -1)] // CoolDown: no rewarded slot
        public void RewardedSlotNeedsMoreThanTwoOpenAndFollowsTheStepUntilCoolDown(int unlocked, int rewardedState, int slot)
        {
            // A RewardedVideoTime an hour ahead keeps the step's window open. With two houses no
            // slot shows, step 1 with five houses puts the slot at index 3, and step 4, the
            // cooldown, shows none.
            UnlockHouses(unlocked);
            WorldData(WorldType.First).RewardedState = rewardedState;
            WorldData(WorldType.First).RewardedVideoTime = DateTime.UtcNow.AddHours(1).Ticks;

            Context.UpdateAllShopDataForBuildingType(BuildingType.House);

            Assert.Equal(slot, Array.IndexOf(States(), "unlockedRewardedVideo"));
        }

        [Fact]
        public void HigherCrateTierHidesTheLowestBuildings()
        {
            UnlockHouses(6);
            // Tier five removes the cheapest houses from the list, leaving only the entries with
            // indices 3 to 5.
            PlayerData.BetterCrateType = BetterCrateType.TierFive;

            Context.UpdateShopBuildingList(BuildingType.House);

            Assert.Equal("shop.building_item.3,shop.building_item.4,shop.building_item.5", Value<string>(SHOP_ITEM_LIST_KEY));
        }

        [Fact]
        public void RewardedStepAdvancesToCoolDownForEightHoursAndRestartsOncePast()
        {
            // Six steps from 0 stop at step 4, the cooldown, and set its end about eight hours
            // ahead; the range allows a minute for the test's own run time.
            for (int i = 0; i < 6; i++)
            {
                Context.NextPlayerRewardedState();
            }

            Assert.Equal(4, WorldData(WorldType.First).RewardedState);
            var untilCoolDownEnd = new DateTime(WorldData(WorldType.First).RewardedVideoTime) - DateTime.UtcNow;
            Assert.InRange(untilCoolDownEnd, TimeSpan.FromHours(8) - TimeSpan.FromMinutes(1), TimeSpan.FromHours(8));

            // With the cooldown end a second in the past, the next shop update resets the step to
            // 0, and index 2 is again the rewarded slot.
            WorldData(WorldType.First).RewardedVideoTime = DateTime.UtcNow.AddSeconds(-1).Ticks;
            UnlockHouses(5);
            Context.UpdateAllShopDataForBuildingType(BuildingType.House);

            Assert.Equal(0, WorldData(WorldType.First).RewardedState);
            Assert.Equal("unlockedRewardedVideo", States()[2]);
        }
    }
}
