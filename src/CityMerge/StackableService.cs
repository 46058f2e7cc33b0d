using System;
using BrataRen.CityMerge.WorldArea;

namespace BrataRen.CityMerge
{
    /// <summary>
    /// The stacked double-gold-production boost time of each world.
    /// </summary>
    public class StackableService
    {
        /// <summary>
        /// Seconds of boost left, indexed by (int)WorldType.
        /// </summary>
        public float[] RemainingTime = new float[3];

        /// <summary>
        /// True while that world's boost time is left.
        /// </summary>
        public bool[] EnableGoldProduction = new bool[3];

        /// <summary>
        /// Raised with the whole seconds left and the world, on each tick while the time runs and
        /// once when it reaches 0.
        /// </summary>
        public event Action<int, WorldType> OnTimeUpdate;

        public void Update(float deltaTime)
        {
            for (int i = 0; i < RemainingTime.Length; i++)
            {
                if (RemainingTime[i] <= 0 && !EnableGoldProduction[i])
                {
                    continue;
                }

                RemainingTime[i] = Math.Max(0f, RemainingTime[i] - deltaTime);
                EnableGoldProduction[i] = RemainingTime[i] > 0;
                OnTimeUpdate?.Invoke((int) Math.Ceiling(RemainingTime[i]), (WorldType) i);
            }
        }
    }
}
