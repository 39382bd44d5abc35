/// <summary>
/// One coin on the table as the server keeps it: attr and rotate are "x,y,z" texts.
/// </summary>
public class Pool
{
    public int id;
    public int type;
    public string attr;
    public string rotate;
}
