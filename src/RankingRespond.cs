/// <summary>
/// Holds a reply's code, message and an object wrapping an array of entries, each a name, coin
/// count and avatar text.
/// </summary>
public class RankingRespond
{
    public int code;
    public string message;
    public RankingData data;

    public class RankingData
    {
        public RankItem[] data;
    }

    public class RankItem
    {
        public string name;
        public int coin;
        public string avatar;
    }
}
