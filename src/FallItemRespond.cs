/// <summary>
/// An item's integer id and integer type as public fields, read from JSON.
/// </summary>
public class FallItemRespond
{
    public int id;
    public int type;
}
