/// <summary>
/// Holds a reply's numeric code and message as public fields, read from JSON.
/// </summary>
public class BuyShopItemDataRespond
{
    public int code;
    public string message;
}
