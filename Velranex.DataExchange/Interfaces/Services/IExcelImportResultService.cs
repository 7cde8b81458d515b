/*
 * Declares the read side of the Excel import history. Both queries take an optional QueryObject
 * and optional backend callbacks for success and for logic, syntax and unspecified errors.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;
using Velranex.DataExchange.Models.ExcelImportResult;

namespace Velranex.DataExchange.Interfaces.Services
{
    /// <summary>
    /// Reads past imports and the per-item results of an import.
    /// </summary>
    public interface IExcelImportResultService
    {
        /// <summary>
        /// Each returned record is one finished import run with its item and entity counts.
        /// </summary>
        Task<IEnumerable<ExcelImportResult>> GetExcelImportResult(QueryObject query = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);

        /// <summary>
        /// Each returned item result carries the ExcelImportResultId of the import it belongs to.
        /// </summary>
        Task<IEnumerable<ExcelImportEntityResult>> GetExcelImportResultEntity(QueryObject query = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
    }
}
