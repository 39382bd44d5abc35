/// <summary>
/// Plain fields with no logic: an integer code and a message text.
/// </summary>
public class UpdateUserInfoRespond
{
    public int code;
    public string message;
}
