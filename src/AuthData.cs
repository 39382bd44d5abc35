public struct AuthData
{
    public string token;
}
