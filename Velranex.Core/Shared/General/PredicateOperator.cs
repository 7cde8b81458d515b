namespace Velranex.Core.Shared.General
{
    /// <summary>
    /// How several conditions are combined.
    /// </summary>
    public enum PredicateOperator
    {
        And,
        Or
    }
}
