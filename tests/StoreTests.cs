/*
 * Checks the currency store list and the shop and remove-ads buttons. From the level, the crate
 * tier and the purchased ids in player data, the context picks which store items show, a
 * background named for their count, and whether each button is active. StoreIds resolves the
 * listed paths to item ids.
 */
using System;
using System.Linq;
using BrataRen.CityMerge;
using BrataRen.CityMerge.WorldArea;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.Database;
using Xunit;
using static GameDataContext;

namespace CityMerge.Tests
{
    public class StoreTests : GameTest
    {
        private static string[] StoreIds()
        {
            // Empty entries are dropped, so an empty list gives no ids rather than one empty id.
            return Value<string>(CURRENCY_STORE_LIST_KEY).Split(',', StringSplitOptions.RemoveEmptyEntries)
                .Select(path => Value<string>(path + ".id")).ToArray();
        }

        [Fact]
        public void StoreKeepsTheNextCrateTierAtLevelFiveAndThePermanentItemsFromLevelEight()
        {
            WorldData(WorldType.First).Level = 4;
            // At stored level 4 only the next crate tier is offered, with the one-item background.
            // The repeated call with nothing changed is expected to leave the new-items
            // notification off.
            Context.UpdateCurrencyStoreList();
            Context.UpdateCurrencyStoreList();

            Assert.Equal(new[] { "permanent_crate_tier2" }, StoreIds());
            Assert.Equal("onecurrency", Value<string>(SHOP_BACKGROUND));
            Assert.False(Value<bool>(UI_INGAME_NOTIFICATION_SHOP_NEW));
            Assert.True(Value<bool>(REMOVEADS_TEXT_ACTIVE));

            // At stored level 7 both permanent items are listed ahead of the crate tier, the
            // background counts three and the notification turns on. Buying remove_ads hides its
            // text.
            WorldData(WorldType.First).Level = 7;
            PlayerData.PurchasedIds.Add("remove_ads");
            Context.UpdateCurrencyStoreList();

            Assert.Equal(new[] { "permanent_crate_2x", "permanent_mystery_chance", "permanent_crate_tier2" }, StoreIds());
            Assert.Equal("threecurrency", Value<string>(SHOP_BACKGROUND));
            Assert.True(Value<bool>(UI_INGAME_NOTIFICATION_SHOP_NEW));
            Assert.False(Value<bool>(REMOVEADS_TEXT_ACTIVE));
        }

        [Theory]
        [InlineData(0, BetterCrateType.Normal, "permanent_crate_tier2", "permanent_crate_tier3,permanent_crate_tier4,permanent_crate_tier5,permanent_crate_tier6", "fourcurrency")]
        [InlineData(4, BetterCrateType.TierOne, "", "permanent_crate_tier2", "onecurrency")]
        [InlineData(6, BetterCrateType.TierTwo, "permanent_mystery_chance,permanent_crate_tier2", "permanent_crate_tier3", "onecurrency")]
        [InlineData(8, BetterCrateType.TierFive, "permanent_crate_2x", "permanent_mystery_chance,permanent_crate_tier6", "twocurrency")]
        [InlineData(8, BetterCrateType.TierSix, "permanent_crate_2x,permanent_mystery_chance", "", "onecurrency")]
        public void StoreRemovesBoughtItemsByLevelAndKeepsOnlyTheNextCrateTier(int level, BetterCrateType crateType,
            string purchased, string expectedIds, string background)
        {
            WorldData(WorldType.First).Level = level;
            PlayerData.BetterCrateType = crateType;
            // Splitting an empty purchased string adds one empty id to the list.
            PlayerData.PurchasedIds.AddRange(purchased.Split(','));
            // An empty store keeps the list it had, here an empty one.
            Context.SetValue(CURRENCY_STORE_LIST_KEY, "");

            Context.UpdateCurrencyStoreList();

            // For example, at level 8 with TierFive and the 2x item bought, the list keeps the
            // mystery chance and tier6, the tier after five, and the background is twocurrency.
            Assert.Equal(expectedIds, string.Join(",", StoreIds()));
            Assert.Equal(background, Value<string>(SHOP_BACKGROUND));
        }

        [Fact]
        public void ShopButtonShowsFromLevelFiveAndRemoveAdsOnlyBelowItWithTheShopFlag()
        {
            // The Shop flag is read from the data store, not from player data.
            var dataStore = ServiceLocator.Instance.GetService<IDataStore>();
            WorldData(WorldType.First).Level = 3;
            dataStore.SetBool("Shop", true);
            Context.UpdateShopButton();
            Context.UpdateRemoveAdsButton();

            // At stored level 3 the shop button is hidden, and remove ads shows only while the
            // Shop flag is true. At level 4 the shop button shows and remove ads is hidden even
            // with the flag on.
            Assert.False(Value<bool>(UI_INGAME_SHOPBUTTON_ACTIVE));
            Assert.True(Value<bool>(UI_INGAME_REMOVEADS_ACTIVE));

            dataStore.SetBool("Shop", false);
            Context.UpdateRemoveAdsButton();
            Assert.False(Value<bool>(UI_INGAME_REMOVEADS_ACTIVE));

            WorldData(WorldType.First).Level = 4;
            dataStore.SetBool("Shop", true);
            Context.UpdateShopButton();
            Context.UpdateRemoveAdsButton();

            Assert.True(Value<bool>(UI_INGAME_SHOPBUTTON_ACTIVE));
            Assert.False(Value<bool>(UI_INGAME_REMOVEADS_ACTIVE));
        }

        [Theory]
        [InlineData(6, "", true)] // level 7: the extra mystery is still to buy
        [InlineData(6, "permanent_mystery_chance", false)] // the drop increase counts only from level 8
        [InlineData(7, "permanent_mystery_chance", true)]
        [InlineData(7, "permanent_mystery_chance,permanent_crate_2x", false)]
        public void ShopButtonAtTheTopCrateTierStaysWhileAPermanentItemIsLeft(int level, string purchased, bool active)
        {
            // At the top crate tier no tier is left to sell. At stored level 6, buying the mystery
            // item leaves nothing to buy. At 7, the 2x item keeps the button shown until it too is
            // bought.
            WorldData(WorldType.First).Level = level;
            PlayerData.BetterCrateType = BetterCrateType.TierSix;
            PlayerData.PurchasedIds.AddRange(purchased.Split(','));

            Context.UpdateShopButton();

            Assert.Equal(active, Value<bool>(UI_INGAME_SHOPBUTTON_ACTIVE));
        }
    }
}
