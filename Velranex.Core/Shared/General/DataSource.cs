namespace Velranex.Core.Shared.General
{
    /// <summary>
    /// Where a reference data entry comes from.
    /// </summary>
    public enum DataSource
    {
        Manual,
        Import,
        Eeszt,
        Neak,
        Ogyei
    }
}
