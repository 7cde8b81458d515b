namespace Velranex.Core.Shared.Query
{
    /// <summary>
    /// How the elements of a query operation are combined.
    /// </summary>
    public enum OperationType
    {
        And,
        Or,
        Not
    }
}
