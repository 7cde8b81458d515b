/*
 * Sends a finance report's NEAK requests to the backend, all under paths built by NeakPath.
 * Submitting returns the report header the backend gives back, and validating returns only a
 * success flag. The validation errors arrive as plain strings and are wrapped into
 * ValidationResult objects for display. Every call passes its result and the caller's optional
 * callbacks to errorService.ProcessCallbacks before it returns.
 */
using System.ComponentModel.DataAnnotations;
using Velranex.Core.Interfaces.Services;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.MdpFinanceReport;
using Velranex.Prescription.Models.MdpFinanceReportNeak;

namespace Velranex.Prescription.Implementations.Services
{
    /// <summary>
    /// Client of a report's NEAK endpoints under "finance_report/{id}/neak": submit, validate, and
    /// the validation errors (texts, handed on as ValidationResults).
    /// </summary>
    public class FinanceReportNeakService : IFinanceReportNeakService
    {
        public const string REPORT_PATH = "finance_report";
        public const string NEAK_PATH = "neak";
        public const string SUBMIT_PATH = "submit";
        public const string VALIDATE_PATH = "validate";
        public const string ERRORS_PATH = "errors";

        private readonly IAuthenticatedApiClientServiceV2 apiClient;
        private readonly IErrorService errorService;

        public FinanceReportNeakService(IAuthenticatedApiClientServiceV2 apiClient, IErrorService errorService)
        {
            this.apiClient = apiClient;
            this.errorService = errorService;
        }

        /// <summary>
        /// Example: NeakPath(12, SUBMIT_PATH) gives ["finance_report", "12", "neak", "submit"].
        /// </summary>
        private static List<string> NeakPath(int reportId, string part)
            => new List<string> { REPORT_PATH, reportId.ToString(), NEAK_PATH, part };

        public async Task<FinanceReportHeader> SubmitReport(int reportId, SubmitReportToNeak submit, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // The body is a SubmitReportToNeak. The report header returned here is handed to the
            // caller, or null on failure.
            var result = await apiClient.SendAuthenticatedJsonRequest<FinanceReportHeader, FinanceReportHeader>(HttpMethod.Post, NeakPath(reportId, SUBMIT_PATH), submit);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful ? result.Data : null;
        }

        public async Task<bool> ValidateReport(int reportId, ValidateSubmittedReport validation, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // Validation has no response data, so only IsSuccessful is reported.
            var result = await apiClient.SendAuthenticatedJsonRequest(HttpMethod.Post, NeakPath(reportId, VALIDATE_PATH), validation);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }

        public async Task<List<ValidationResult>> GetValidationErrors(int reportId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // The backend sends the errors as a list of strings.
            var result = await apiClient.SendAuthenticatedRequest<List<string>, List<string>>(HttpMethod.Get, NeakPath(reportId, ERRORS_PATH));
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            // Each string becomes a ValidationResult with that message and no member names. A
            // failure or null data gives an empty list, never null.
            return (result.IsSuccessful && result.Data != null ? result.Data : new List<string>()).Select(x => new ValidationResult(x)).ToList();
        }
    }
}
