/*
 * Builds a relative URI from escaped path segments and query pairs, sends it through the injected
 * HttpClient and turns the answer into a BackendResult. When the body holds a JSON envelope, its
 * result, type, parameters, syntax errors and data are copied, and the data is mapped to TModel by
 * AutoMapper unless it already is one. When the body is empty or cannot be read as an envelope,
 * the HTTP status code alone decides the result. The public methods send no authorization header;
 * Send takes one so the authenticated client can reuse the same path.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using AutoMapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Velranex.Core.Dtos.General;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Sends requests to the backend given by the HttpClient's base address and turns each answer
    /// into a BackendResult. The authenticated client adds the login token through
    /// <see cref="Send"/>'s header argument.
    /// </summary>
    public class ApiClientServiceV2 : IApiClientServiceV2
    {
        /// <summary>
        /// Enums are written and read as their names, both in request bodies and in response
        /// envelopes.
        /// </summary>
        private static readonly JsonSerializerSettings jsonSettings = new()
        {
            Converters = { new StringEnumConverter() }
        };

        private readonly HttpClient httpClient;
        private readonly IMapper mapper;

        public ApiClientServiceV2(HttpClient httpClient, IMapper mapper)
        {
            this.httpClient = httpClient;
            this.mapper = mapper;
        }

        public Task<BackendResult<TModel>> SendRequest<TResponse, TModel>(HttpMethod method, List<string> path, HttpContent? content = null, Dictionary<string, string>? queryParams = null)
            => Send<TResponse, TModel>(method, path, content, queryParams, null);

        public async Task<BackendResult> SendRequest(HttpMethod method, List<string> path, HttpContent? content = null, Dictionary<string, string>? queryParams = null)
            => await Send<object, object>(method, path, content, queryParams, null);

        public Task<BackendResult<TModel>> SendJsonRequest<TResponse, TModel>(HttpMethod method, List<string> path, object? postParams, Dictionary<string, string>? queryParams = null)
            => Send<TResponse, TModel>(method, path, JsonContent(postParams), queryParams, null);

        public async Task<BackendResult> SendJsonRequest(HttpMethod method, List<string> path, object? postParams, Dictionary<string, string>? queryParams = null)
            => await Send<object, object>(method, path, JsonContent(postParams), queryParams, null);

        /// <summary>
        /// A null body sends a request with no content; any other object is serialized as UTF-8
        /// JSON, with enums as names.
        /// </summary>
        internal static HttpContent? JsonContent(object? body)
            => body == null ? null : new StringContent(JsonConvert.SerializeObject(body, jsonSettings), Encoding.UTF8, "application/json");

        internal async Task<BackendResult<TModel>> Send<TResponse, TModel>(HttpMethod method, List<string> path, HttpContent? content, Dictionary<string, string>? queryParams, AuthenticationHeaderValue? authorization)
        {
            var request = new HttpRequestMessage(method, BuildUri(path, queryParams)) { Content = content };
            // A null value leaves the request without an Authorization header.
            request.Headers.Authorization = authorization;

            HttpResponseMessage response;
            try
            {
                response = await httpClient.SendAsync(request);
            }
            catch (HttpRequestException)
            {
                // Only an HttpRequestException becomes ErrorAPINotReachable; any other exception
                // from SendAsync reaches the caller.
                return new BackendResult<TModel> { Result = ApiResult.ErrorAPINotReachable, Type = ApiResultType.Error };
            }

            var body = await response.Content.ReadAsStringAsync();
            BackendResultResponse<TResponse>? envelope = null;
            try
            {
                // An empty body, JSON that reads as null, or text that fails to parse all leave
                // the envelope null, so the result falls back to the status code.
                envelope = string.IsNullOrWhiteSpace(body) ? null : JsonConvert.DeserializeObject<BackendResultResponse<TResponse>>(body, jsonSettings);
            }
            catch (JsonException)
            {
            }

            if (envelope == null)
                return FromStatusCode<TModel>(response.StatusCode);

            var result = new BackendResult<TModel>
            {
                Result = ToApiResult(envelope.Result),
                Type = envelope.Type,
                Parameters = envelope.Parameters ?? new(),
                IsSuccessful = envelope.IsSuccessful,
                JsonSyntaxError = envelope.JsonSyntaxError == null ? null : new JsonSyntaxError
                {
                    Title = envelope.JsonSyntaxError.Title,
                    Instance = envelope.JsonSyntaxError.Instance,
                    Errors = envelope.JsonSyntaxError.Errors ?? new Dictionary<string, string[]>()
                }
            };

            // For the non-generic overloads TModel is object, so any data passes the type test and
            // is kept unmapped; Data stays at its default when the envelope has none.
            if (envelope.Data != null)
                result.Data = envelope.Data is TModel same ? same : mapper.Map<TModel>(envelope.Data);

            return result;
        }

        private static BackendResult<TModel> FromStatusCode<TModel>(HttpStatusCode statusCode)
        {
            // The 2xx test comes first, so any success code, e.g. 204, gives Success. 401 gives
            // LogicError with LogicUnauthorizedError, 400 gives SyntaxError, and an unlisted
            // failure such as 500 gives Error.
            var result = new BackendResult<TModel> { IsSuccessful = (int)statusCode is >= 200 and < 300 };
            (result.Result, result.Type) = statusCode switch
            {
                _ when result.IsSuccessful => (ApiResult.Success, ApiResultType.Success),
                HttpStatusCode.Unauthorized => (ApiResult.LogicError, ApiResultType.LogicUnauthorizedError),
                HttpStatusCode.Forbidden => (ApiResult.LogicError, ApiResultType.LogicForbiddenError),
                HttpStatusCode.NotFound => (ApiResult.LogicError, ApiResultType.LogicNotFoundError),
                HttpStatusCode.Conflict => (ApiResult.LogicError, ApiResultType.LogicConflict),
                HttpStatusCode.BadRequest => (ApiResult.SyntaxError, ApiResultType.Error),
                _ => (ApiResult.Error, ApiResultType.Error)
            };
            return result;
        }

        /// <summary>
        /// Maps the backend's result kinds onto the client's: ValidationError becomes SchemaError,
        /// and any kind not listed becomes LogicError.
        /// </summary>
        private static ApiResult ToApiResult(ApiResponseResult result) => result switch
        {
            ApiResponseResult.Success => ApiResult.Success,
            ApiResponseResult.Info => ApiResult.Info,
            ApiResponseResult.Warning => ApiResult.Warning,
            ApiResponseResult.SyntaxError => ApiResult.SyntaxError,
            ApiResponseResult.ValidationError => ApiResult.SchemaError,
            _ => ApiResult.LogicError
        };

        private static string BuildUri(List<string> path, Dictionary<string, string>? queryParams)
        {
            // Each segment is escaped on its own, so a slash inside a segment becomes %2F instead
            // of a separator; e.g. ["attachment", "12"] gives attachment/12, which is resolved
            // against the client's base address.
            var uri = string.Join("/", path.Select(Uri.EscapeDataString));
            if (queryParams is { Count: > 0 })
                uri += "?" + string.Join("&", queryParams.Select(x => $"{Uri.EscapeDataString(x.Key)}={Uri.EscapeDataString(x.Value ?? string.Empty)}"));
            return uri;
        }
    }
}
