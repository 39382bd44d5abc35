/// <summary>
/// Holds a reply's code and message, plus data holding a single Notification string.
/// </summary>
public class NotificationRespond
{
    public int code;
    public string message;
    public NotificationData data;

    public class NotificationData
    {
        public string Notification;
    }
}
