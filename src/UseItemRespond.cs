/// <summary>
/// Plain fields with no logic: the wallcoin flag and two integers, quake and quakeLevelUsePotion.
/// </summary>
public class UseItemRespond
{
    public bool wallcoin;
    public int quake;
    public int quakeLevelUsePotion;
}
