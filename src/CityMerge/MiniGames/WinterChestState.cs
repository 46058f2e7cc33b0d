/*
 * Chest grades: None, then Bronze, Silver and Gold.
 */
namespace BrataRen.CityMerge.MiniGames
{
    public enum WinterChestState
    {
        None,
        Bronze,
        Silver,
        Gold
    }
}
