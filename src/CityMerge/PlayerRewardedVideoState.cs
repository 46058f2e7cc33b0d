namespace BrataRen.CityMerge
{
    // The value counts back from the end of the open buildings, so Lowest offers a lower one.
    public enum PlayerRewardedVideoState
    {
        Highest,
        Mid,
        Lowest,
        CoolDown
    }
}
