namespace Velranex.Core.Models.Technical.Query
{
    /// <summary>
    /// The direction of a query's ordering; the short and the long names share one value.
    /// </summary>
    public enum OrderDirection
    {
        Asc,
        Ascending = Asc,
        Desc,
        Descending = Desc
    }
}
