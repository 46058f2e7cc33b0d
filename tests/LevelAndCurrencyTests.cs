/*
 * Checks the per-world level bar and the currency counters. Setting experience for a world with a
 * stored level gives the bar fill, a shown level one above the stored one, and an experience text.
 * Setting currencies gives abbreviated counter strings, which can differ from the amount read
 * back.
 */
using BrataRen.CityMerge.WorldArea;
using Xunit;
using static GameDataContext;

namespace CityMerge.Tests
{
    public class LevelAndCurrencyTests : GameTest
    {
        [Fact]
        public void LevelBarShowsTheProgressWithinTheLevelOfEachWorld()
        {
            WorldData(WorldType.First).Level = 1;
            WorldData(WorldType.Second).Level = 1;

            // Both worlds store level 1, shown as 2. 200 experience in the first world shows
            // 100/200 with fill 0.5, and 300 in the second shows 100/400 with fill 0.25, so the
            // thresholds are per world.
            Context.SetCurrPlayerExperience(200, WorldType.First);
            Context.SetCurrPlayerExperience(300, WorldType.Second);

            Assert.Equal(0.5f, Value<float>(PLAYER_EXP_UI_KEY, WorldType.First));
            Assert.Equal(2, Value<int>(PLAYER_LEVEL_UI_KEY, WorldType.First));
            Assert.Equal("100/200", Value<string>(PLAYER_EXP_TEXT_UI_KEY, WorldType.First));
            Assert.Equal(0.25f, Value<float>(PLAYER_EXP_UI_KEY, WorldType.Second));
            Assert.Equal("100/400", Value<string>(PLAYER_EXP_TEXT_UI_KEY, WorldType.Second));
        }

        [Fact]
        public void LevelBarAtTheLastLevelIsFullAndShowsMax()
        {
            WorldData(WorldType.Third).Level = 4;

            // Stored level 4 shows as level 5, the last one, where the bar is full and the text
            // reads max.
            Context.SetCurrPlayerExperience(3500, WorldType.Third);

            Assert.Equal(1, Value<int>(PLAYER_EXP_UI_KEY, WorldType.Third));
            Assert.Equal(5, Value<int>(PLAYER_LEVEL_UI_KEY, WorldType.Third));
            Assert.Equal("max", Value<string>(PLAYER_EXP_TEXT_UI_KEY, WorldType.Third));
        }

        [Fact]
        public void CountersShowAbbreviatedAmountsAndAddToTheStoredCurrency()
        {
            Context.SetCurrPlayerSoftCurrency(1500, WorldType.First);
            Context.SetCurrPlayerSoftCurrency(0, WorldType.Second);
            Context.SetCurrPlayerHardCurrency(2500000);

            Assert.Equal("1.5K", Value<string>(PLAYER_SOFT_CURR_KEY, WorldType.First));
            Assert.Equal("0", Value<string>(PLAYER_SOFT_CURR_KEY, WorldType.Second));
            Assert.Equal("2.5M", Value<string>(PLAYER_HARD_CURR_KEY, WorldType.First));

            // The stored amount reads 250, not the 1500 just shown. Adding 750 makes 1000, which
            // is shown as 1K.
            Assert.Equal(250, Context.GetCurrPlayerSoftCurrency(WorldType.First));
            Context.AddSoftCurrency(750, WorldType.First);
            Assert.Equal("1K", Value<string>(PLAYER_SOFT_CURR_KEY, WorldType.First));
        }
    }
}
