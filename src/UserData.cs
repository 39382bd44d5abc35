/// <summary>
/// The user as the server sends it in the login and user info replies.
/// </summary>
public class UserData
{
    public string email;
    public string name;
    public string avatar;
    public int coin;
    public int level;
    public int exp;
    public int nextLevelRequirement;
    public int potion;
}
