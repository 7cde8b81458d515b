/*
 * The services here await ProcessCallbacks right after each backend call. Any callback left null
 * falls back to the matching static default on IErrorService, so callers pass only the cases they
 * want to handle themselves.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Picks the callback by the result kind: success (also info and warning), logic or database
    /// error, syntax or schema error, and anything else.
    /// </summary>
    public class ErrorService : IErrorService
    {
        public Task ProcessCallbacks(
            BackendResult result,
            BackendResultDelegate? onSuccess = null,
            BackendResultDelegate? onLogicError = null,
            BackendResultDelegate? onSyntaxError = null,
            BackendResultDelegate? onUnspecifiedError = null)
        {
            // For example, a Warning result with onSuccess null picks DefaultSuccessProcessor. A
            // given delegate is wrapped in a lambda so both arms of each conditional have the Func
            // type.
            Func<BackendResult, Task>? processor = result.Result switch
            {
                ApiResult.Success or ApiResult.Info or ApiResult.Warning
                    => onSuccess != null ? r => onSuccess(r) : IErrorService.DefaultSuccessProcessor,
                ApiResult.LogicError or ApiResult.DatabaseError
                    => onLogicError != null ? r => onLogicError(r) : IErrorService.DefaultLogicErrorProcessor,
                ApiResult.SyntaxError or ApiResult.SchemaError
                    => onSyntaxError != null ? r => onSyntaxError(r) : IErrorService.DefaultSyntaxErrorProcessor,
                _ => onUnspecifiedError != null ? r => onUnspecifiedError(r) : IErrorService.DefaultUnspecifiedErrorProcessor
            };

            // When the chosen processor is null, nothing runs and a completed task is returned, so
            // the call can always be awaited.
            return processor?.Invoke(result) ?? Task.CompletedTask;
        }
    }
}
