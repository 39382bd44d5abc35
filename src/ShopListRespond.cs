/// <summary>
/// Holds a reply's code, message and an array of entries with id, name, description, price and
/// potion.
/// </summary>
public class ShopListRespond
{
    public int code;
    public string message;
    public ShopItem[] data;

    public class ShopItem
    {
        public string id;
        public string name;
        public string description;
        public int price;
        public int potion;
    }
}
