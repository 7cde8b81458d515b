namespace Velranex.Core.Implementations.Helpers
{
    /// <summary>
    /// A data grid column lacks a parameter that its data type needs, e.g. the language model of
    /// an enum column's filter.
    /// </summary>
    public class GridColumnParameterMissingException : Exception
    {
        public GridColumnParameterMissingException(string typeName, string paramName)
            : base($"The grid column of type '{typeName}' needs the parameter '{paramName}'.")
        {
        }
    }
}
