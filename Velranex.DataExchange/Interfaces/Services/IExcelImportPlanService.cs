/*
 * Contract for reading import plans: a filtered list, the count for a query, and a single plan by
 * id. Every method takes optional callbacks that the error service runs for success, logic, syntax
 * or other errors.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;
using Velranex.DataExchange.Models.ExcelImportPlan;

namespace Velranex.DataExchange.Interfaces.Services
{
    /// <summary>
    /// Reads the Excel import plans.
    /// </summary>
    public interface IExcelImportPlanService
    {
        Task<List<ExcelImportPlan>> Get(QueryObject query = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);

        Task<long> GetCount(QueryObject query = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);

        /// <summary>
        /// The implementation returns null when the call fails, even though the return type is not
        /// marked nullable.
        /// </summary>
        Task<ExcelImportPlan> GetById(int planId, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
    }
}
