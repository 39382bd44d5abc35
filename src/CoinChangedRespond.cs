/// <summary>
/// Three integer counts (coin, quake, potion) as public fields, read from JSON.
/// </summary>
public class CoinChangedRespond
{
    public int coin;
    public int quake;
    public int potion;
}
