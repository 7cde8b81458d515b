namespace Velranex.Core.Shared.General
{
    /// <summary>
    /// Detail of a backend result; Success when nothing went wrong.
    /// </summary>
    public enum ApiResultType
    {
        Success,
        Error,
        InvalidLogin,
        LogicNotFoundError,
        LogicUnauthorizedError,
        LogicForbiddenError,
        LogicConflict
    }
}
