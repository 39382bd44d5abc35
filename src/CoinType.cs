/// <summary>
/// Table objects, sent by the server as their number.
/// </summary>
public enum CoinType
{
    Coin,
    GoldBar,
    Diamond,
    Potion,
    AncientCoin,
    PearlNecklake,
    Crown,
    MagicCoin,
    GiantCoin,
    NONE
}
