/// <summary>
/// Holds a reply's code and message, plus data holding an access token and a UserData.
/// </summary>
public class LoginRespond
{
    public int code;
    public string message;
    public LoginData data;

    public class LoginData
    {
        public string accessToken;
        public UserData user;
    }
}
