namespace Velranex.Core.Shared.User
{
    /// <summary>
    /// The channels on which a user wants to get notifications.
    /// </summary>
    public class NotificationSettings
    {
        public bool Sms { get; set; }

        public bool Email { get; set; }

        public bool Push { get; set; }
    }
}
