namespace Velranex.Core.Models.Technical.Query
{
    /// <summary>
    /// How a query filter compares a property with its value. The callers name some operators in
    /// more than one way; those names share one value.
    /// </summary>
    public enum FilterType
    {
        Equal,
        EqualTo = Equal,
        Equals = Equal,
        Not,
        Contains,
        StringContains,
        Like,
        StartWith,
        In,
        InList = In,
        ContainsInList = In,
        Greater,
        GreaterOrEqual,
        GreaterThanOrEqual = GreaterOrEqual,
        GreaterThanOrEqualTo = GreaterOrEqual,
        Lower,
        LowerOrEqual,
        LessOrEqual = LowerOrEqual,
        LessThanOrEqual = LowerOrEqual,
        LessThanOrEqualTo = LowerOrEqual
    }
}
