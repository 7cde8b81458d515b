/*
 * Each method builds its endpoint from the path-segment constants and sends one request through
 * the authenticated API client. It then awaits the error service, which runs the caller's
 * callbacks for that result, and only afterwards reduces the result to a plain value. Callers
 * therefore never receive null, and the callbacks are the only way to tell a failure from an empty
 * answer.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Velranex.Core.Dtos.Query.Response;
using Velranex.Core.Dtos.User.Response;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.User;
using Velranex.Reporting.Interfaces;
using Velranex.Reporting.Models.Bulk;
using Velranex.Reporting.Models.Query;

namespace Velranex.Reporting.Implementations.Services
{
    /// <summary>
    /// Client of the "advanced_query" endpoints. The query tree travels in the JSON body; failed
    /// calls give an empty list, 0 or false after the callbacks have run.
    /// </summary>
    public class AdvancedQueryService : IAdvancedQueryService
    {
        /// <summary>
        /// Path segments. Each call sends a list of them that starts with this one, for example
        /// advanced_query, user_base_data, count.
        /// </summary>
        public const string ADVANCED_QUERY_PATH = "advanced_query";
        public const string TEMPLATE_PATH = "template";
        public const string USER_BASE_DATA_PATH = "user_base_data";
        public const string COUNT_PATH = "count";
        public const string SEND_TEMPLATE_NOTIFICATION_PATH = "send_template_notification";
        /// <summary>
        /// Filter name under which GetQueryTemplates passes the type name in the query string.
        /// </summary>
        private const string TYPE_NAME_FILTER = "TypeName";

        private readonly IAuthenticatedApiClientServiceV2 authenticatedApiClientService;
        private readonly IErrorService errorService;

        public AdvancedQueryService(IAuthenticatedApiClientServiceV2 authenticatedApiClientService, IErrorService errorService)
        {
            this.authenticatedApiClientService = authenticatedApiClientService;
            this.errorService = errorService;
        }

        public async Task<List<QueryTemplate>> GetQueryTemplates(string typeName, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            // A GET with no body; the type name travels as a TypeName filter that QueryObject
            // turns into query parameters.
            var result = await authenticatedApiClientService.SendAuthenticatedRequest<List<QueryTemplateResponse>, List<QueryTemplate>>(
                HttpMethod.Get, new List<string> { ADVANCED_QUERY_PATH, TEMPLATE_PATH }, null,
                QueryObject.CreateNew().AddFilter(TYPE_NAME_FILTER, typeName).GetQueryParams());
            // Awaited before returning, so the callbacks have finished by the time the caller gets
            // the list.
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful && result.Data != null ? result.Data : new List<QueryTemplate>();
        }

        public async Task<IEnumerable<UserBaseData>> GetUserBaseDataBulk(UserBaseDataBulk bulk, QueryObject query, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            // The bulk request is posted as JSON. A null query sends no query parameters, so no
            // paging values reach the backend.
            var result = await authenticatedApiClientService.SendAuthenticatedJsonRequest<List<UserBaseDataResponse>, List<UserBaseData>>(
                HttpMethod.Post, new List<string> { ADVANCED_QUERY_PATH, USER_BASE_DATA_PATH }, bulk, query?.GetQueryParams());
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful && result.Data != null ? result.Data : new List<UserBaseData>();
        }

        public async Task<int> GetUserBaseDataCount(UserBaseDataBulk bulk, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            var result = await authenticatedApiClientService.SendAuthenticatedJsonRequest<int, int>(
                HttpMethod.Post, new List<string> { ADVANCED_QUERY_PATH, USER_BASE_DATA_PATH, COUNT_PATH }, bulk);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            // A failed call and a query that matches no one both give 0; only the callbacks tell
            // them apart.
            return result.IsSuccessful ? result.Data : 0;
        }

        public async Task<bool> SendTemplateNotificationBulk(SendTemplateNotificationBulk bulk, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            // Uses the overload without response types, since only the success flag is returned.
            var result = await authenticatedApiClientService.SendAuthenticatedJsonRequest(
                HttpMethod.Post, new List<string> { ADVANCED_QUERY_PATH, SEND_TEMPLATE_NOTIFICATION_PATH }, bulk);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }
    }
}
