using Velranex.Core.Models.General;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Runs the callbacks that belong to a backend result; a missing callback falls back to the
    /// process-wide default processor of its kind.
    /// </summary>
    public interface IErrorService
    {
        static Func<BackendResult, Task>? DefaultSuccessProcessor { get; set; }

        static Func<BackendResult, Task>? DefaultLogicErrorProcessor { get; set; }

        static Func<BackendResult, Task>? DefaultSyntaxErrorProcessor { get; set; }

        static Func<BackendResult, Task>? DefaultUnspecifiedErrorProcessor { get; set; }

        Task ProcessCallbacks(
            BackendResult result,
            BackendResultDelegate? onSuccess = null,
            BackendResultDelegate? onLogicError = null,
            BackendResultDelegate? onSyntaxError = null,
            BackendResultDelegate? onUnspecifiedError = null);
    }
}
