/*
 * Logs each offer event name through the "Offers" log writer, prefixed with "offer event:".
 */
using BrataRen.Framework.Logger;

namespace BrataRen.CityMerge.Trackers
{
    public static class OffersGameTracker
    {
        public static void SendEvent(string eventName)
        {
            GGLogger.GetLogWriter("Offers").Info("offer event: " + eventName);
        }
    }
}
