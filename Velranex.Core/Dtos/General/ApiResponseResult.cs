/*
 * Outcome kinds; Success is zero, the default for an unset field.
 */
namespace Velranex.Core.Dtos.General
{
    public enum ApiResponseResult
    {
        Success,
        Info,
        Warning,
        SyntaxError,
        ValidationError,
        LogicError,
    }
}
