namespace DorvaFen.Core.Classes.Notifications
{
    /// <summary>
    /// Importance of a notification.
    /// </summary>
    public enum NotificationLevel
    {
        INFO,
        WARNING,
        CRITICAL
    }

    /// <summary>
    /// A message shown to the operator.
    /// </summary>
    public class Notification
    {
        public NotificationLevel Level { get; set; }

        public string Message { get; set; }
    }
}
