/*
 * Declares the finance report operations the screens call, each taking the same four optional
 * callbacks after its own arguments. FinanceReportService implements it over HTTP.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;
using Velranex.Prescription.Models.MdpFinance;
using Velranex.Prescription.Models.MdpFinanceReport;
using Velranex.Prescription.Shared.FinanceReport;

namespace Velranex.Prescription.Interfaces.Services
{
    /// <summary>
    /// NEAK finance reports: list, create from chosen prescriptions, edit the header, and their
    /// prescription lines (list, count, add normal or storno lines, remove).
    /// </summary>
    public interface IFinanceReportService
    {
        /// <summary>
        /// GetReports and GetReportCount take the same query, so a list page and its total can be
        /// requested with one filter. In FinanceReportService, failures give an empty list and
        /// zero.
        /// </summary>
        Task<List<FinanceReportHeader>> GetReports(QueryObject query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<int> GetReportCount(QueryObject query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// True when the backend accepted the new report. The created report itself is not
        /// returned, so a caller must reload the list to see it.
        /// </summary>
        Task<bool> CreateReport(GeneratePrescriptionReport report, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// Replaces the report's description and period.
        /// </summary>
        Task<bool> EditReport(int reportId, FinanceReportHeader header, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// A page of the report's lines; productTypeId and neakLegalTypeId narrow them when given.
        /// </summary>
        Task<FinanceReport> GetReportPrescription(int reportId, int? productTypeId, int? neakLegalTypeId, QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// Takes the same filters as GetReportPrescription, so a page of lines and its total stay
        /// in step.
        /// </summary>
        Task<int> GetReportPrescriptionCount(int reportId, int? productTypeId, int? neakLegalTypeId, QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// Gives no result value; in FinanceReportService the outcome reaches callers only through
        /// the callbacks.
        /// </summary>
        Task DeleteReportPrescription(int reportId, int prescriptionId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// type decides whether the lines are added as normal or storno lines; FinanceReportService
        /// sends the member's name as the type query value.
        /// </summary>
        Task<bool> ReportAddPrescription(int reportId, FinanceReportPrescriptionType type, IEnumerable<FinancedProductIds> prescriptions, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);
    }
}
