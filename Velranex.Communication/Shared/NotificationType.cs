namespace Velranex.Communication.Shared
{
    /// <summary>
    /// The channels a notification template can hold and a notification goes out on.
    /// </summary>
    public enum NotificationType
    {
        Email,
        Sms,
        Push
    }
}
