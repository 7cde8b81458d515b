/*
 * Reads past imports and their per-item outcomes from two backend endpoints through the
 * authenticated API client. Both methods take the same steps: a GET with optional query
 * parameters, an awaited error service call that runs the callbacks matching the outcome, and then
 * the mapped list. A failed call or a missing body gives an empty list, never null.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;
using Velranex.DataExchange.Dtos.Response;
using Velranex.DataExchange.Interfaces.Services;
using Velranex.DataExchange.Models.ExcelImportResult;

namespace Velranex.DataExchange.Implementations.Services
{
    /// <summary>
    /// Client of the "excel_import_result" (past imports) and "excel_import_entity_result"
    /// (their items) endpoints. On failure the lists are empty.
    /// </summary>
    public class ExcelImportResultService : IExcelImportResultService
    {
        public const string RESULT_PATH = "excel_import_result";
        /// <summary>
        /// The items of imports are read from this separate endpoint and are filtered by the query
        /// in the same way as the result list.
        /// </summary>
        public const string ENTITY_RESULT_PATH = "excel_import_entity_result";

        private readonly IAuthenticatedApiClientServiceV2 apiClient;
        private readonly IErrorService errorService;

        public ExcelImportResultService(IAuthenticatedApiClientServiceV2 apiClient, IErrorService errorService)
        {
            this.apiClient = apiClient;
            this.errorService = errorService;
        }

        public async Task<IEnumerable<ExcelImportResult>> GetExcelImportResult(QueryObject query = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            // The response list is mapped to ExcelImportResult models, each carrying its owner's
            // base data.
            var result = await apiClient.SendAuthenticatedRequest<List<ExcelImportResultResponse>, List<ExcelImportResult>>(
                HttpMethod.Get, new List<string> { RESULT_PATH }, null, query?.GetQueryParams());
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            // The return type is IEnumerable, but the value is always a List: either the mapped
            // data or a new empty one.
            return result.IsSuccessful && result.Data != null ? result.Data : new List<ExcelImportResult>();
        }

        public async Task<IEnumerable<ExcelImportEntityResult>> GetExcelImportResultEntity(QueryObject query = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            // Each item outcome carries its index in the import, the entity it touched if any, and
            // cell-level details.
            var result = await apiClient.SendAuthenticatedRequest<List<ExcelImportEntityResultResponse>, List<ExcelImportEntityResult>>(
                HttpMethod.Get, new List<string> { ENTITY_RESULT_PATH }, null, query?.GetQueryParams());
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            // The same fallback as for imports: a failure or a null body gives a new empty list.
            return result.IsSuccessful && result.Data != null ? result.Data : new List<ExcelImportEntityResult>();
        }
    }
}
