/// <summary>
/// Power-ups, sent to the server by name.
/// </summary>
public enum ItemType
{
    quake,
    potion2,
    potion4,
    potion5
}
