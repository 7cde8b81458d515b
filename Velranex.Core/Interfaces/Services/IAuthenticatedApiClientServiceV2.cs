/*
 * Declares the counterpart of IApiClientServiceV2 that sends the signed-in user's login token with
 * each request, using the same four request shapes and parameters.
 */
using Velranex.Core.Models.General;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Sends requests to the backend with the login token of the signed-in user.
    /// </summary>
    public interface IAuthenticatedApiClientServiceV2
    {
        /// <summary>
        /// Typed form: the result's data comes back as TModel, and TResponse names the shape of the
        /// backend's answer.
        /// </summary>
        Task<BackendResult<TModel>> SendAuthenticatedRequest<TResponse, TModel>(HttpMethod method, List<string> path, HttpContent? content = null, Dictionary<string, string>? queryParams = null);

        Task<BackendResult> SendAuthenticatedRequest(HttpMethod method, List<string> path, HttpContent? content = null, Dictionary<string, string>? queryParams = null);

        /// <summary>
        /// The Json forms take postParams as a plain object instead of ready-made HttpContent.
        /// </summary>
        Task<BackendResult<TModel>> SendAuthenticatedJsonRequest<TResponse, TModel>(HttpMethod method, List<string> path, object? postParams, Dictionary<string, string>? queryParams = null);

        Task<BackendResult> SendAuthenticatedJsonRequest(HttpMethod method, List<string> path, object? postParams, Dictionary<string, string>? queryParams = null);
    }
}
