namespace Velranex.Core.Shared.Query
{
    /// <summary>
    /// Who may see a saved entity.
    /// </summary>
    public enum EntityVisibility
    {
        Private,
        Shared,
        Public
    }
}
