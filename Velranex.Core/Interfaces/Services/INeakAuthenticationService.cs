using Velranex.Core.Models.Neak;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Client of the backend's neak authentication endpoints.
    /// </summary>
    public interface INeakAuthenticationService
    {
        /// <summary>
        /// Signs in to NEAK with the organisation's NEAK account the backend holds; null on failure.
        /// </summary>
        Task<NeakLogin?> Login(BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);
    }
}
