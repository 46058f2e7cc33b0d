namespace Game.Scripts.Utils
{
    public static class Utils
    {
        private static readonly string[] Abbreviations = { "", "K", "M", "B", "T", "Qa", "Qi" };

        /// <summary>
        /// Divides the value by 1000 while it is 1000 or more and an abbreviation is left, writes
        /// the result into scaled and returns the abbreviation: 1500 gives 1.5 and "K".
        /// </summary>
        public static string GetFormattedValue(double value, ref double scaled)
        {
            int index = 0;
            scaled = value;
            while (scaled >= 1000 && index < Abbreviations.Length - 1)
            {
                scaled /= 1000;
                index++;
            }

            return Abbreviations[index];
        }
    }
}
