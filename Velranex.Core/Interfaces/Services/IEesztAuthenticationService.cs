using Velranex.Core.Models.Eeszt;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Client of the backend's eeszt authentication endpoints.
    /// </summary>
    public interface IEesztAuthenticationService
    {
        /// <summary>
        /// Opens an eSzig card sign-in for the organisation; gives the address (relative to the
        /// local card client) the sign-in frame loads, which returns to redirectUrl with the token.
        /// </summary>
        Task<string> EszigLoginInit(string organizationNickname, string redirectUrl, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// Signs in to EESZT with the token the card client returned.
        /// </summary>
        Task<EesztUserToken?> EszigLogin(string token, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);
    }
}
