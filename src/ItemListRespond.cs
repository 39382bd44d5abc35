/// <summary>
/// Holds a reply's code, message and an array of items, each with name, description and coin.
/// </summary>
public class ItemListRespond
{
    public int code;
    public string message;
    public Item[] data;

    public class Item
    {
        public string name;
        public string description;
        public int coin;
    }
}
