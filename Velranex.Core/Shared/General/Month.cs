namespace Velranex.Core.Shared.General
{
    /// <summary>
    /// Months of the year, numbered from 1 like DateTime.Month.
    /// </summary>
    public enum Month
    {
        January = 1,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December
    }
}
