namespace Velranex.Communication.Shared
{
    /// <summary>
    /// Which parts of a sent notification a resend picks: unconfirmed, unread, failed or
    /// undelivered ones.
    /// </summary>
    public enum ResendFilterType
    {
        NotConfirmed,
        NotRead,
        Failed,
        NotDelivered
    }
}
