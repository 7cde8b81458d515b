/*
 * Starts a neak login with an authenticated POST to neak/login and returns the answer mapped from
 * NeakLoginResponse to NeakLogin. The method takes no input of its own. The callback for the
 * result kind runs first, and a failed result gives null.
 */
using Velranex.Core.Dtos.Neak;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Neak;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Client of the backend's neak authentication endpoints.
    /// </summary>
    public class NeakAuthenticationService : INeakAuthenticationService
    {
        private const string NEAK_PATH = "neak";
        private const string LOGIN_PATH = "login";

        private readonly IAuthenticatedApiClientServiceV2 apiClient;
        private readonly IErrorService errorService;

        public NeakAuthenticationService(IAuthenticatedApiClientServiceV2 apiClient, IErrorService errorService)
        {
            this.apiClient = apiClient;
            this.errorService = errorService;
        }

        public async Task<NeakLogin?> Login(BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // The null argument is the request body, so nothing is sent beyond the path and the
            // client's own headers.
            var result = await apiClient.SendAuthenticatedJsonRequest<NeakLoginResponse, NeakLogin>(HttpMethod.Post, new List<string> { NEAK_PATH, LOGIN_PATH }, null);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful ? result.Data : null;
        }
    }
}
