/*
 * Reads import plans from the backend through the authenticated API client. Each method sends a
 * GET, awaits the error service so the caller's callbacks run for the outcome, and only then
 * returns the mapped data or a fallback. Paths are built from segments; for example, GetById(7)
 * asks for excel_import_plan/7.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;
using Velranex.DataExchange.Dtos.Response;
using Velranex.DataExchange.Interfaces.Services;
using Velranex.DataExchange.Models.ExcelImportPlan;

namespace Velranex.DataExchange.Implementations.Services
{
    /// <summary>
    /// Client of the "excel_import_plan" endpoints. On failure the results fall back to an empty
    /// list, 0 or null.
    /// </summary>
    public class ExcelImportPlanService : IExcelImportPlanService
    {
        public const string PLAN_PATH = "excel_import_plan";
        /// <summary>
        /// Appended after PLAN_PATH, so the count comes from excel_import_plan/count.
        /// </summary>
        public const string COUNT_PATH = "count";

        private readonly IAuthenticatedApiClientServiceV2 apiClient;
        private readonly IErrorService errorService;

        public ExcelImportPlanService(IAuthenticatedApiClientServiceV2 apiClient, IErrorService errorService)
        {
            this.apiClient = apiClient;
            this.errorService = errorService;
        }

        public async Task<List<ExcelImportPlan>> Get(QueryObject query = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            // The two type arguments name the wire type and the model type the result holds. A
            // null query sends no query parameters, so the whole list is asked for.
            var result = await apiClient.SendAuthenticatedRequest<List<ExcelImportPlanResponse>, List<ExcelImportPlan>>(
                HttpMethod.Get, new List<string> { PLAN_PATH }, null, query?.GetQueryParams());
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            // A failed call or a missing body yields a new empty list, so callers can iterate
            // without a null check.
            return result.IsSuccessful && result.Data != null ? result.Data : new List<ExcelImportPlan>();
        }

        public async Task<long> GetCount(QueryObject query = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            var result = await apiClient.SendAuthenticatedRequest<long, long>(
                HttpMethod.Get, new List<string> { PLAN_PATH, COUNT_PATH }, null, query?.GetQueryParams());
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            // Data is returned without checking IsSuccessful; because a long cannot be null, there
            // is no separate fallback here.
            return result.Data;
        }

        public async Task<ExcelImportPlan> GetById(int planId, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            // No query parameters are sent: the plan id goes into the path as its own segment.
            var result = await apiClient.SendAuthenticatedRequest<ExcelImportPlanResponse, ExcelImportPlan>(
                HttpMethod.Get, new List<string> { PLAN_PATH, planId.ToString() });
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            // Null when the call fails, so callers must check before they use the plan.
            return result.IsSuccessful ? result.Data : null;
        }
    }
}
