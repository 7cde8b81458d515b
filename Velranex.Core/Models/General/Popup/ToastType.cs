namespace Velranex.Core.Models.General.Popup
{
    /// <summary>
    /// The severity of a toast. The callers' other names for the same severities share their
    /// values.
    /// </summary>
    public enum ToastType
    {
        Information,
        Success,
        Warning,
        Error,
        Info = Information,
        WARNING = Warning,
        Danger = Error
    }
}
