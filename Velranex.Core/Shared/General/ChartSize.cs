namespace Velranex.Core.Shared.General
{
    /// <summary>
    /// Display size of a chart on the user's dashboard.
    /// </summary>
    public enum ChartSize
    {
        Small,
        Medium,
        Large
    }
}
