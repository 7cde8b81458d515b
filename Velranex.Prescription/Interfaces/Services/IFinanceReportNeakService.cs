using System.ComponentModel.DataAnnotations;
using Velranex.Core.Interfaces.Services;
using Velranex.Prescription.Models.MdpFinanceReport;
using Velranex.Prescription.Models.MdpFinanceReportNeak;

namespace Velranex.Prescription.Interfaces.Services
{
    /// <summary>
    /// Submitting and validating finance reports at NEAK, and the errors NEAK found in one.
    /// </summary>
    public interface IFinanceReportNeakService
    {
        /// <summary>
        /// The submitted report (with NEAK's transaction id and the SHA-256 hash of what was
        /// submitted), or null on failure.
        /// </summary>
        Task<FinanceReportHeader> SubmitReport(int reportId, SubmitReportToNeak submit, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<bool> ValidateReport(int reportId, ValidateSubmittedReport validation, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<List<ValidationResult>> GetValidationErrors(int reportId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);
    }
}
