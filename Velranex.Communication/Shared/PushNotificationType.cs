namespace Velranex.Communication.Shared
{
    /// <summary>
    /// Kind of a push message: one the device shows, or a data message the app handles silently.
    /// </summary>
    public enum PushNotificationType
    {
        Notification,
        Data
    }
}
