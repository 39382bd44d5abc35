/// <summary>
/// Holds a reply's numeric code and message as public fields, read from JSON.
/// </summary>
public class ClaimMissionRespond
{
    public int code;
    public string message;
}
