namespace Velranex.Core.Shared.General
{
    /// <summary>
    /// Whether a selector takes one element or several.
    /// </summary>
    public enum VelranexSelectionMode
    {
        Single,
        Multiple
    }
}
