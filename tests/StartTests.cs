/*
 * Checks that restarting the controller shows each world's saved level, experience and currency,
 * and that a single update counts the third world's boost timer down.
 */
using BrataRen.CityMerge;
using BrataRen.CityMerge.WorldArea;
using UnityEngine;
using Xunit;

namespace CityMerge.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void StartShowsEachWorldsSavedLevelExperienceAndCurrencyAndTheUpdateRunsTheTimer()
        {
            WorldData(WorldType.Second).Currency = 1500;

            // Start reads the saved data. The first world shows level 1, 40/100 and 250, the
            // second world the 1500 set above, and the third world 0/300.
            Controller.Start();
            // 65 seconds less the one-second step is expected as 00:01:04.
            CityMergeServices.GetStackableService().RemainingTime[(int) WorldType.Third] = 65;
            Time.deltaTime = 1f;
            Controller.Update();

            Assert.Equal(new object[] { 1, "40/100", "250" }, new object[]
            {
                Value<int>(GameDataContext.PLAYER_LEVEL_UI_KEY, WorldType.First),
                Value<string>(GameDataContext.PLAYER_EXP_TEXT_UI_KEY, WorldType.First),
                Value<string>(GameDataContext.PLAYER_SOFT_CURR_KEY, WorldType.First)
            });
            Assert.Equal("1.5K", Value<string>(GameDataContext.PLAYER_SOFT_CURR_KEY, WorldType.Second));
            Assert.Equal("0/300", Value<string>(GameDataContext.PLAYER_EXP_TEXT_UI_KEY, WorldType.Third));
            Assert.True(Value<bool>(GameDataContext.UI_WORLD_MAIN));
            Assert.Equal("00:01:04", Value<string>(GameDataContext.DOUBLE_GOLD_PRODUCTION_TIME_TEXT, WorldType.Third));
        }
    }
}
