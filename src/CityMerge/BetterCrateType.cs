/*
 * Names seven crate kinds: Normal, then TierOne through TierSix.
 */
namespace BrataRen.CityMerge
{
    public enum BetterCrateType
    {
        Normal,
        TierOne,
        TierTwo,
        TierThree,
        TierFour,
        TierFive,
        TierSix
    }
}
