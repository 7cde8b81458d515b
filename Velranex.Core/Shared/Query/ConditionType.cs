namespace Velranex.Core.Shared.Query
{
    /// <summary>
    /// How a query condition compares a property with its parameters.
    /// </summary>
    public enum ConditionType
    {
        Equal,
        NotEqual,
        Contains,
        Greater,
        Lower,
        Between,
        Exists
    }
}
