/// <summary>
/// A single message string, as a public field read from JSON.
/// </summary>
public class ShowPopupRespond
{
    public string message;
}
