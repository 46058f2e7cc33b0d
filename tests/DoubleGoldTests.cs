/*
 * Checks the per-world double-gold boost. A world's remaining boost time is set on the stackable
 * service, and the controller's update turns it into a green gold-per-second readout and a
 * countdown. When the time runs out, the countdown turns red and that world's gold production flag
 * goes off. GameTest clears every remaining time and flag before each test, so the boost runs only
 * in worlds a test gives time to.
 */
using BrataRen.CityMerge;
using BrataRen.CityMerge.WorldArea;
using UnityEngine;
using Xunit;
using static GameDataContext;

namespace CityMerge.Tests
{
    public class DoubleGoldTests : GameTest
    {
        [Fact]
        public void GoldPerSecondIsGreenWhileTheWorldsBoostRunsAndHalvedWithoutIt()
        {
            // Only the first world gets boost time, so the two worlds set to the same 1500 below
            // differ only in the boost.
            CityMergeServices.GetStackableService().RemainingTime[(int) WorldType.First] = 3725;
            Time.deltaTime = 1f;
            Controller.Update();

            Context.SetGoldPerSec(1500, WorldType.First);
            Context.SetGoldPerSec(1500, WorldType.Second);

            // 1500 is abbreviated to 1.5K, and the boosted world's value and /sec tag take the
            // green #03ca2e while the unboosted second world stays white.
            Assert.Equal("<color=#03ca2e>1.5K</color>", Value<string>(GOLD_PER_SEC, WorldType.First));
            Assert.Equal("<color=#03ca2e>/sec</color>", Value<string>(GOLD_PER_SEC_TAG, WorldType.First));
            Assert.Equal("<color=#ffffff>1.5K</color>", Value<string>(GOLD_PER_SEC, WorldType.Second));
            Assert.Equal(1500, Context.GetCurrentGoldPerSecond(WorldType.Second));
            // The rate without the boost is expected to be 1500 for the boosted first world and
            // 750, half of 1500, for the unboosted second world.
            Assert.Equal(1500, Context.GetNoGoldPerSecond(WorldType.First));
            Assert.Equal(750, Context.GetNoGoldPerSecond(WorldType.Second));
        }

        [Fact]
        public void BoostTimerCountsDownInGreenAndTurnsRedWhenItRunsOut()
        {
            // With the first world's boost on and the third's off, the general top bar position is
            // expected rather than the winter one.
            Context.UpdateDoubleGoldProductionActive(true, WorldType.First);
            Context.UpdateDoubleGoldProductionActive(false, WorldType.Third);
            Assert.True(Value<bool>(DOUBLE_GOLD_PRODUCTION_ACTIVE, WorldType.First));
            Assert.True(Value<bool>(TOPBAR_POSITION));
            Assert.False(Value<bool>(WINTER_TOPBAR_POSITION));

            CityMergeServices.GetStackableService().RemainingTime[(int) WorldType.First] = 3725;
            Time.deltaTime = 0.5f;
            Controller.Update();

            // 3725 seconds is 1 h 2 min 5 s, and the fill is expected as 3725 over 28800 seconds,
            // eight hours.
            Assert.Equal("01:02:05", Value<string>(DOUBLE_GOLD_PRODUCTION_TIME_TEXT, WorldType.First));
            Assert.Equal(3725 / 28800f, Value<float>(DOUBLE_GOLD_PRODUCTION_TIME_FIll, WorldType.First));
            Assert.Equal(Green, Value<Color32>(DOUBLE_GOLD_PRODUCTION_COLOR, WorldType.First));

            // A 4000-second step is longer than the 3725 seconds left, so the text stops at
            // 00:00:00, the colour turns red and the first world's gold production flag is
            // expected off.
            Time.deltaTime = 4000f;
            Controller.Update();

            Assert.Equal("00:00:00", Value<string>(DOUBLE_GOLD_PRODUCTION_TIME_TEXT, WorldType.First));
            Assert.Equal(Red, Value<Color32>(DOUBLE_GOLD_PRODUCTION_COLOR, WorldType.First));
            Assert.False(CityMergeServices.GetStackableService().EnableGoldProduction[(int) WorldType.First]);
        }
    }
}
