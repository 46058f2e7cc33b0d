namespace Game.Scripts.Controllers.UI.Panels
{
    // Lines up with WorldType: the first world's coin, the second's bucks, the third's winter coin.
    public enum FloatingGameObjectType
    {
        Coin,
        Bucks,
        Winter
    }
}
