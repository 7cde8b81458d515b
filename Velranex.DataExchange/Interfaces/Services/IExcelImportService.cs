using Velranex.Core.Interfaces.Services;
using Velranex.DataExchange.Models.ExcelImportResult;

namespace Velranex.DataExchange.Interfaces.Services
{
    /// <summary>
    /// Sends a workbook to the backend to be imported by a plan.
    /// </summary>
    public interface IExcelImportService
    {
        Task<ExcelImportResult?> ExcelImport(int planId, Stream file, string contentType, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
    }
}
