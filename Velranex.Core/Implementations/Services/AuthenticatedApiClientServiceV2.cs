/*
 * Wraps ApiClientServiceV2 and adds an Authorization header to each of its four send variants. The
 * token is fetched again from the authentication service before every request, so a login or
 * logout takes effect on the next call without rebuilding this service.
 */
using System.Net.Http.Headers;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Sends requests with the current login token as a bearer token.
    /// </summary>
    public class AuthenticatedApiClientServiceV2 : IAuthenticatedApiClientServiceV2
    {
        private readonly ApiClientServiceV2 apiClient;
        private readonly IAuthenticationService authentication;

        public AuthenticatedApiClientServiceV2(IApiClientServiceV2 apiClient, IAuthenticationService authentication)
        {
            // Send and JsonContent are internal to the concrete class, so the injected client must
            // be an ApiClientServiceV2; any other implementation makes this cast throw.
            this.apiClient = (ApiClientServiceV2)apiClient;
            this.authentication = authentication;
        }

        public async Task<BackendResult<TModel>> SendAuthenticatedRequest<TResponse, TModel>(HttpMethod method, List<string> path, HttpContent? content = null, Dictionary<string, string>? queryParams = null)
            => await apiClient.Send<TResponse, TModel>(method, path, content, queryParams, await GetAuthorization());

        public async Task<BackendResult> SendAuthenticatedRequest(HttpMethod method, List<string> path, HttpContent? content = null, Dictionary<string, string>? queryParams = null)
            => await apiClient.Send<object, object>(method, path, content, queryParams, await GetAuthorization());

        public async Task<BackendResult<TModel>> SendAuthenticatedJsonRequest<TResponse, TModel>(HttpMethod method, List<string> path, object? postParams, Dictionary<string, string>? queryParams = null)
            => await apiClient.Send<TResponse, TModel>(method, path, ApiClientServiceV2.JsonContent(postParams), queryParams, await GetAuthorization());

        public async Task<BackendResult> SendAuthenticatedJsonRequest(HttpMethod method, List<string> path, object? postParams, Dictionary<string, string>? queryParams = null)
            => await apiClient.Send<object, object>(method, path, ApiClientServiceV2.JsonContent(postParams), queryParams, await GetAuthorization());

        /// <summary>
        /// With no token the request still goes out, just without the header, and the backend
        /// decides how to answer it; otherwise the token's value is sent as a Bearer credential.
        /// </summary>
        private async Task<AuthenticationHeaderValue?> GetAuthorization()
        {
            var token = await authentication.GetLoginToken();
            return token == null ? null : new AuthenticationHeaderValue("Bearer", token.Value);
        }
    }
}
