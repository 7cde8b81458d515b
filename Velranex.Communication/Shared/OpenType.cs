namespace Velranex.Communication.Shared
{
    /// <summary>
    /// Where a recipient opened a notification; travels by name in the "openType" query parameter.
    /// </summary>
    public enum OpenType
    {
        Web,
        Email,
        Sms,
        Push
    }
}
