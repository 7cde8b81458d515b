namespace Velranex.Core.Shared.Query
{
    /// <summary>
    /// Value type of a parameter a query condition template expects.
    /// </summary>
    public enum QueryParameter
    {
        Text,
        Number,
        Date,
        DateTime,
        Bool,
        List
    }
}
