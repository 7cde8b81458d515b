namespace Velranex.Core.Models.General
{
    /// <summary>
    /// Which part of a date and time is shown.
    /// </summary>
    public enum DateTimeType
    {
        Date,
        Time,
        DateTime
    }
}
