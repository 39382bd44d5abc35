/// <summary>
/// A single integer level, as a public field read from JSON.
/// </summary>
public class LevelUpRespond
{
    public int level;
}
