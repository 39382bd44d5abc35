/// <summary>
/// Holds a reply's code, message and a UserData object as public fields.
/// </summary>
public class GetUserInfoRespond
{
    public int code;
    public string message;
    public UserData data;
}
