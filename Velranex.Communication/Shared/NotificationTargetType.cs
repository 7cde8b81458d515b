namespace Velranex.Communication.Shared
{
    /// <summary>
    /// Whom a sent notification went to: chosen users, external e-mail or phone contacts, or the
    /// users a mass-send query matched.
    /// </summary>
    public enum NotificationTargetType
    {
        User,
        External,
        Bulk
    }
}
