/*
 * Checks popups, badges, crate timers, world switches and object lists driven through the shared
 * GameDataContext. Each test calls update or set methods on the context and reads the results back
 * by key path. Some results depend on player data set first, such as the level, the starter pack
 * state and the purchased ids. Others, such as the popup titles, are stored as passed in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BrataRen.CityMerge.Data;
using BrataRen.CityMerge.MiniGames;
using BrataRen.CityMerge.WorldArea;
using UnityEngine;
using Xunit;
using static GameDataContext;

namespace CityMerge.Tests
{
    public class PopupTests : GameTest
    {
        [Fact]
        public void StarterPackShowsWhileStartedWithItsImageStateOfferEventPopupAndTimer()
        {
            // Stored level 4 with the Started state is the setup under which the starter pack
            // button is expected to show.
            WorldData(WorldType.First).Level = 4;
            PlayerData.StarterPackData.State = StarterPackState.Started;
            // Console output goes to a StringWriter to capture the offer event line. The finally
            // restores the previous writer even if the update throws, because Console.Out is
            // shared by the whole process.
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Context.UpdateStarterpackButtonActive();
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.True(Value<bool>(UI_STARTERPACK_BUTTON_ACTIVE));
            Assert.Equal("coinBucksAdsCrate", Value<string>(STARTERPACK_BUTTON_IMAGE_STATE));
            Assert.Contains("[Offers] offer event: visible", output.ToString());

            // Once the pack is Ended, the same update hides the button.
            PlayerData.StarterPackData.State = StarterPackState.Ended;
            Context.UpdateStarterpackButtonActive();
            Assert.False(Value<bool>(UI_STARTERPACK_BUTTON_ACTIVE));

            // With 10 gold per second in the first world and none in the second, the description
            // is expected to read 54K coins and 540K bucks in the grey #545E66FF.
            Context.SetGoldPerSec(10, WorldType.First);
            Context.SetGoldPerSec(0, WorldType.Second);
            Context.UpdateStarterpackPopup("Starter Pack");
            // 26 hours, 0 minutes and 5 seconds shows as 26:00:05, so hours past a day are not
            // carried into days.
            Context.UpdateStarterpackTimerRemaining(new TimeSpan(26, 0, 5));

            Assert.Equal("Starter Pack", Value<string>(STARTERPACK_POPUP_TITLE_TEXT));
            Assert.Equal("enableRemoveAds", Value<string>(STARTERPACK_POPUP_ITEM_STATE));
            Assert.Equal("coinsandbucks", Value<string>(STARTERPACK_POPUP_ITEM_COINSBUCKS_STATE));
            Assert.Equal("<color=#545E66FF>54K</color> COINS\n<color=#545E66FF>540K</color> BUCKS",
                Value<string>(STARTERPACK_POPUP_ITEM_COINSBUCKS_DESCRIPTION_TEXT));
            Assert.Equal("26:00:05", Value<string>(STARTERPACK_REMAINING_TIME));
        }

        [Fact]
        public void MysteryBoxLoadsTheGiftBoxAndIsLockedUntilLevelFive()
        {
            // At stored level 3 the box is locked and at 4 it is unlocked; the shown level is one
            // above the stored one, which gives level five.
            WorldData(WorldType.First).Level = 3;
            Context.UpdateMysteryBoxData();

            Assert.Equal("Gift Box", Value<string>("mysteryBox.name"));
            Assert.Equal(50f, Value<float>("mysteryBox.cost"));
            Assert.Equal("mysteryBoxLocked", Value<string>("mysteryBox.mysteryBoxLocked"));

            WorldData(WorldType.First).Level = 4;
            var sprite = new Sprite();
            Context.UpdateMysteryBoxData();
            Context.SetMysteryBoxPanel(sprite, "Villa", "50", "You got");
            Context.UpdateMisteryBoxReplenishTime("03:59:59");

            Assert.Equal("mysteryBoxUnlocked", Value<string>("mysteryBox.mysteryBoxLocked"));
            // Assert.Same checks that the very sprite passed in is stored, not an equal copy.
            Assert.Same(sprite, Value<Sprite>(MYSTERY_BOX_BUILDING_IMAGE));
            Assert.Equal("Villa", Value<string>(MYSTERY_BOX_BUILDING_NAME));
            Assert.Equal("03:59:59", Value<string>(MYSTERY_BOX_REPLENISH_TIME));
        }

        [Fact]
        public void CrateTimersShowMinutesAndColoursAndFasterCratesHalveTheSecondWorldsTime()
        {
            // 15 of 60 gives a normalised crate time of 0.25, and the value 12 with true is shown
            // in green #38B269FF.
            Context.SetSpawnCrateTimeNormalised(15, 60);
            Context.SetSpawnCrateTime(12, true);
            Context.SetHasHitMaxCrates(true);
            // 3725 seconds shows as 62:05, with minutes past 59 not carried into hours, and 65
            // seconds shows as 01:05.
            Context.UpdateCrateTimerRemaining(3725);
            Context.UpdateWinterCrateTimerRemaining(65);
            Context.UpdateCrateTimerActive(true);
            Context.UpdateCrateTimerRewardedActiveWinter(true);

            Assert.Equal(0.25f, Value<float>("spawn.cratetime"));
            Assert.Equal("<color=#38B269FF>12</color>", Value<string>("spawn.crateTimer"));
            Assert.True(Value<bool>("maxCrates"));
            Assert.Equal("62:05", Value<string>(SUNSET_CRATE_TIMER));
            Assert.Equal("01:05", Value<string>(WINTER_CRATE_TIMER));
            Assert.Equal(Green, Value<Color32>(SUNSET_CRATE_TIMER_BUTTON_COLOR));
            Assert.Equal(Red, Value<Color32>(WINTER_CRATE_TIMER_BUTTON_COLOR));
            Assert.True(Value<bool>(WINTER_CRATE_TIMER_REWARDED_BUTTON_ACTIVE));
            Assert.True(Value<bool>(WINTER_TOPBAR_POSITION));

            // With nothing bought, the sunset faster-crate popup shows 60 and 30 and no 2x icon.
            // Buying permanent_crate_2x halves both to 30 and 15 and shows the icon.
            Context.UpdateFasterCratesPopupSlowFastTexts();
            Assert.Equal(new object[] { 60f, 30f, false }, new object[]
            {
                Value<float>(SUNSET_FASTERCRATE_SLOW_TIME), Value<float>(SUNSET_FASTERCRATE_FAST_TIME),
                Value<bool>(SUNSET_FASTERCRATE_2XICON_ACTIVE)
            });

            PlayerData.PurchasedIds.Add("permanent_crate_2x");
            Context.UpdateFasterCratesPopupSlowFastTexts();
            Assert.Equal(new object[] { 30f, 15f, true }, new object[]
            {
                Value<float>(SUNSET_FASTERCRATE_SLOW_TIME), Value<float>(SUNSET_FASTERCRATE_FAST_TIME),
                Value<bool>(SUNSET_FASTERCRATE_2XICON_ACTIVE)
            });
        }

        [Fact]
        public void PopupsAndBadgesHoldWhatTheyAreGiven()
        {
            Context.SetInfoPopup("Info", "Merge three");
            Context.SetAccumulatedCurrencyPopup("Welcome back", "You earned", "Double it", "2K");
            Context.SetNewWinterChestImage(WinterChestState.Silver);
            // The later EventRunning call sets the state to eventrunning but leaves the you-got
            // image at Gold from the EventEnd call, not the Bronze it passes.
            Context.SetEventPopupState(WinterEventPopupState.EventEnd, WinterChestState.Gold);
            Context.SetEventPopupState(WinterEventPopupState.EventRunning, WinterChestState.Bronze);
            // Zero prestige badges turns the badge off. Two turns it on and stores 2 as its id.
            Context.UpdatePrestigeBadges(0);
            Context.SetRewardedButtonState("cooldown");

            Assert.Equal("off", Value<string>(INFO_POPUP_TITLE_IMAGE_KEY));
            Assert.Equal("2K", Value<string>(ACCUMULATED_CURRENCY_POPUP_DESCRIPTION_DOUBLE_AMOUNT_KEY));
            Assert.Equal("Silver", Value<string>(DISCOVERED_WINTER_CHEST_IMG));
            Assert.Equal("eventrunning", Value<string>(UI_EVENTPOPUP_STATE));
            Assert.Equal("Gold", Value<string>(UI_EVENTPOPUP_YOUGOT_STATE));
            Assert.False(Value<bool>(TOPBAR_PRESTIGE_BADGE_STATE));
            Assert.Equal("cooldown", Value<string>(UI_REWARDED_FASTERCRATES_BUTTON_STATE));

            Context.UpdatePrestigeBadges(2);
            Assert.True(Value<bool>(TOPBAR_PRESTIGE_BADGE_STATE));
            Assert.Equal(2, Value<int>(TOPBAR_PRESTIGE_BADGE_ID));
        }

        [Fact]
        public void SwitchingWorldsSetsOnlyTheActiveWorldsFlags()
        {
            // After switching to the second world, only its world and shop flags are expected true
            // and the other four false.
            Context.SetWorld(WorldType.Second);
            Context.UpdateSunsetIsFull(true);
            Context.UpdateSunsetWorldButtons(true);

            Assert.Equal(new[] { false, true, false, false, true, false }, new[]
            {
                Value<bool>(UI_WORLD_MAIN), Value<bool>(UI_WORLD_SUNSET), Value<bool>(UI_WORLD_WINTER),
                Value<bool>(UI_SHOP_GREENLAND), Value<bool>(UI_SHOP_SUNSET), Value<bool>(UI_SHOP_WINTER)
            });
            Assert.True(Value<bool>(UI_INGAME_NOTIFICATION_SUNSET_FULL));
            Assert.True(Value<bool>(UI_SUNSETLAND_WORLD_BUTTON_CHANGE));
        }

        [Fact]
        public void ObjectListLoadsEachObjectsFieldsAndJoinsTheirPaths()
        {
            // Each object is loaded under the prefix plus its index, and the comma-joined paths
            // are returned. An empty list returns an empty string.
            var items = new List<object>
            {
                new StoreItemData { id = "a0" }, new StoreItemData { id = "a1" }, new StoreItemData { id = "a2" }
            };

            Assert.Equal("a.0,a.1,a.2", Context.LoadObjectListIntoContext(items, "a"));
            Assert.Equal("a2", Value<string>("a.2.id"));
            Assert.Equal("", Context.LoadObjectListIntoContext(new List<object>(), "b"));
        }
    }
}
