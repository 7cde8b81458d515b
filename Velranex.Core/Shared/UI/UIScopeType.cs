namespace Velranex.Core.Shared.UI
{
    /// <summary>
    /// Kind of working scope the UI settings belong to.
    /// </summary>
    public enum UIScopeType
    {
        NotSelected,
        Client,
        GroupUnit
    }
}
