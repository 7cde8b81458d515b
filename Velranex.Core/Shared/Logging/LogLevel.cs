namespace Velranex.Core.Shared.Logging
{
    /// <summary>
    /// Severity of a backend event log entry.
    /// </summary>
    public enum LogLevel
    {
        Trace,
        Debug,
        Information,
        Warning,
        Error,
        Critical
    }
}
