/*
 * Stages of the winter event popup: start, running, end.
 */
namespace BrataRen.CityMerge.MiniGames
{
    public enum WinterEventPopupState
    {
        EventStart,
        EventRunning,
        EventEnd
    }
}
