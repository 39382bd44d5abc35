/// <summary>
/// Holds a reply's code and message, plus a nested object with one version string.
/// </summary>
public class CheckGameVersionRespond
{
    public int code;
    public string message;
    public VersionData data;

    public class VersionData
    {
        public string version;
    }
}
