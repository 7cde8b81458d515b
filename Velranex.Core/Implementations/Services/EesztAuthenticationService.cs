/*
 * Sends the two authenticated POST calls of the eeszt eszig sign-in. The init call takes an
 * organization nickname and a redirect address and answers with a request string. The login call
 * trades a token for an EesztUserToken. Both calls run in the same order: send, let the error
 * service run the callback for the result kind, then return the payload only when the result is
 * successful, else null.
 */
using Velranex.Core.Dtos.Eeszt;
using Velranex.Core.Models.Eeszt;
using Velranex.Core.Interfaces.Services;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Client of the backend's eeszt authentication endpoints.
    /// </summary>
    public class EesztAuthenticationService : IEesztAuthenticationService
    {
        /// <summary>
        /// The calls pass these constants as an ordered list of path segments, e.g. eeszt, eszig,
        /// init for the init call.
        /// </summary>
        private const string EESZT_PATH = "eeszt";
        private const string ESZIG_PATH = "eszig";
        private const string INIT_PATH = "init";
        private const string LOGIN_PATH = "login";

        private readonly IAuthenticatedApiClientServiceV2 apiClient;
        private readonly IErrorService errorService;

        public EesztAuthenticationService(IAuthenticatedApiClientServiceV2 apiClient, IErrorService errorService)
        {
            this.apiClient = apiClient;
            this.errorService = errorService;
        }

        public async Task<string> EszigLoginInit(string organizationNickname, string redirectUrl, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            var request = new EesztInitEszigLoginRequest { OrganizationNickname = organizationNickname, RedirectUrl = redirectUrl };
            var result = await apiClient.SendAuthenticatedJsonRequest<EesztEszigRidPackageResponse, EesztEszigRidPackageResponse>(HttpMethod.Post, new List<string> { EESZT_PATH, ESZIG_PATH, INIT_PATH }, request);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            // A failed result gives null even if the response carried data; the callbacks have
            // already run by then.
            return result.IsSuccessful ? result.Data?.RidRequestString : null;
        }

        public async Task<EesztUserToken?> EszigLogin(string token, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // The token travels in the request body as RidToken.
            var result = await apiClient.SendAuthenticatedJsonRequest<EesztUserToken, EesztUserToken>(HttpMethod.Post, new List<string> { EESZT_PATH, ESZIG_PATH, LOGIN_PATH }, new EesztEszigLoginRequest { RidToken = token });
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful ? result.Data : null;
        }
    }
}
