namespace Velranex.Core.Shared.General
{
    /// <summary>
    /// Kind of outcome of a backend call, including the case when the backend was not reached.
    /// </summary>
    public enum ApiResult
    {
        Success,
        Info,
        Warning,
        Error,
        LogicError,
        DatabaseError,
        SyntaxError,
        SchemaError,
        ErrorAPINotReachable
    }
}
