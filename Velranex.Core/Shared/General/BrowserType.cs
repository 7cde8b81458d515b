namespace Velranex.Core.Shared.General
{
    /// <summary>
    /// The browser the application runs in; the names must match what the identifyBrowser
    /// JavaScript function returns.
    /// </summary>
    public enum BrowserType
    {
        Chrome,
        FireFox,
        Edge,
        Safari,
        Opera,
        Other
    }
}
