using Velranex.Core.Models.General;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Sends requests to the backend without a login token. The path parts are joined with "/",
    /// the query parameters are URL-encoded, and the BackendResultResponse envelope of the answer
    /// becomes a BackendResult whose data is mapped from TResponse to TModel.
    /// </summary>
    public interface IApiClientServiceV2
    {
        Task<BackendResult<TModel>> SendRequest<TResponse, TModel>(HttpMethod method, List<string> path, HttpContent? content = null, Dictionary<string, string>? queryParams = null);

        Task<BackendResult> SendRequest(HttpMethod method, List<string> path, HttpContent? content = null, Dictionary<string, string>? queryParams = null);

        Task<BackendResult<TModel>> SendJsonRequest<TResponse, TModel>(HttpMethod method, List<string> path, object? postParams, Dictionary<string, string>? queryParams = null);

        Task<BackendResult> SendJsonRequest(HttpMethod method, List<string> path, object? postParams, Dictionary<string, string>? queryParams = null);
    }
}
