/// <summary>
/// User service singleton held by the home screen.
/// </summary>
public class UserService : AbstractSingleton<UserService>
{
}
