namespace Velranex.Communication.Shared
{
    /// <summary>
    /// Keys of the extra values a push message carries besides its title and body.
    /// </summary>
    public enum PushNotificationParameter
    {
        Url,
        Badge,
        Sound
    }
}
