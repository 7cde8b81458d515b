/*
 * Asks the backend, through the authenticated client, to fetch a given address and returns the
 * answer as text. The address goes as the url query parameter of a GET on http_relay, and no body
 * is sent. As in the other services, the callback for the result kind runs first, and the text
 * comes back only on success, else null.
 */
using Velranex.Core.Interfaces.Services;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Client of the backend's http relay endpoint ("http_relay?url=...").
    /// </summary>
    public class HttpRelayService : IHttpRelayService
    {
        private const string HTTP_RELAY_PATH = "http_relay";
        private const string URL_PARAM = "url";

        private readonly IAuthenticatedApiClientServiceV2 apiClient;
        private readonly IErrorService errorService;

        public HttpRelayService(IAuthenticatedApiClientServiceV2 apiClient, IErrorService errorService)
        {
            this.apiClient = apiClient;
            this.errorService = errorService;
        }

        public async Task<string?> Get(string url, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            var result = await apiClient.SendAuthenticatedRequest<string, string>(HttpMethod.Get, new List<string> { HTTP_RELAY_PATH }, null, new Dictionary<string, string> { [URL_PARAM] = url });
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful ? result.Data : null;
        }
    }
}
