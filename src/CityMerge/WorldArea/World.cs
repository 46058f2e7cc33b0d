namespace BrataRen.CityMerge.WorldArea
{
    public enum WorldType
    {
        First,
        Second,
        Third
    }

    public static class World
    {
        /// <summary>
        /// The real (shown) level of the first world from which the sunset world opens.
        /// </summary>
        public const int SunsetWorldActivationLevel = 5;

        /// <summary>
        /// The real (shown) level of the first world from which the winter world opens.
        /// </summary>
        public const int WinterWorldActivationLevel = 9;

        public static WorldType ActiveWorld { get; set; } = WorldType.First;
    }
}
