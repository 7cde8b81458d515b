/*
 * Wraps the backend's finance report endpoints. Every public method builds a path from the
 * constant segments and sends it through the authenticated API client. It then hands the raw
 * result and the caller's four optional callbacks to the error service, and only after that turns
 * the result into a plain return value. A report's lines sit under the report's own path, built by
 * LinesPath. Their list and count calls take their filters from the same LineParams, so a page and
 * its total use matching parameters. No state is kept between calls beyond the two injected
 * services.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.MdpFinance;
using Velranex.Prescription.Models.MdpFinanceReport;
using Velranex.Prescription.Shared.FinanceReport;

namespace Velranex.Prescription.Implementations.Services
{
    /// <summary>
    /// Client of the "finance_report" endpoints; a report's lines live under
    /// "finance_report/{id}/prescription" (added with ?type=Normal or Storno).
    /// </summary>
    public class FinanceReportService : IFinanceReportService
    {
        /// <summary>
        /// These are path segments and query keys. Changing one changes the URL or parameter name
        /// the backend sees in every call that uses it.
        /// </summary>
        public const string REPORT_PATH = "finance_report";
        public const string PRESCRIPTION_PATH = "prescription";
        public const string COUNT_PATH = "count";
        public const string TYPE_PARAM = "type";
        public const string PRODUCT_TYPE_PARAM = "productTypeId";
        public const string LEGAL_TYPE_PARAM = "neakLegalTypeId";

        private readonly IAuthenticatedApiClientServiceV2 apiClient;
        private readonly IErrorService errorService;

        public FinanceReportService(IAuthenticatedApiClientServiceV2 apiClient, IErrorService errorService)
        {
            this.apiClient = apiClient;
            this.errorService = errorService;
        }

        /// <summary>
        /// Builds the path of a report's lines, followed by any extra segments. For reportId 7 and
        /// the part "count" it yields finance_report, 7, prescription, count; with no parts it
        /// stops at prescription.
        /// </summary>
        private static List<string> LinesPath(int reportId, params string[] parts)
            => new List<string> { REPORT_PATH, reportId.ToString(), PRESCRIPTION_PATH }.Concat(parts).ToList();

        public async Task<List<FinanceReportHeader>> GetReports(QueryObject query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // Query parameters are passed only when a query is given; a null query sends null
            // rather than an empty set.
            var result = await apiClient.SendAuthenticatedRequest<List<FinanceReportHeader>, List<FinanceReportHeader>>(HttpMethod.Get, new List<string> { REPORT_PATH }, null, query?.GetQueryParams());
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            // A failed call and a successful one with no data both give an empty list, so the
            // return value can't tell them apart and callers must rely on the callbacks to see
            // errors.
            return result.IsSuccessful && result.Data != null ? result.Data : new List<FinanceReportHeader>();
        }

        public async Task<int> GetReportCount(QueryObject query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            var result = await apiClient.SendAuthenticatedRequest<int, int>(HttpMethod.Get, new List<string> { REPORT_PATH, COUNT_PATH }, null, query?.GetQueryParams());
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            // Zero on failure, the same as a real count of none.
            return result.IsSuccessful ? result.Data : 0;
        }

        public async Task<bool> CreateReport(GeneratePrescriptionReport report, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            var result = await apiClient.SendAuthenticatedJsonRequest(HttpMethod.Post, new List<string> { REPORT_PATH }, report);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }

        public async Task<bool> EditReport(int reportId, FinanceReportHeader header, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // Only these three header values go into the PATCH body, so any other change made to
            // the header object is not sent.
            var body = new { header.Description, header.StartDate, header.EndDate };
            var result = await apiClient.SendAuthenticatedJsonRequest(HttpMethod.Patch, new List<string> { REPORT_PATH, reportId.ToString() }, body);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }

        public async Task<FinanceReport> GetReportPrescription(int reportId, int? productTypeId, int? neakLegalTypeId, QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            var result = await apiClient.SendAuthenticatedRequest<FinanceReport, FinanceReport>(HttpMethod.Get, LinesPath(reportId), null, LineParams(productTypeId, neakLegalTypeId, query));
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            // Null on failure, unlike the list methods, so callers must check for it.
            return result.IsSuccessful ? result.Data : null;
        }

        public async Task<int> GetReportPrescriptionCount(int reportId, int? productTypeId, int? neakLegalTypeId, QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            var result = await apiClient.SendAuthenticatedRequest<int, int>(HttpMethod.Get, LinesPath(reportId, COUNT_PATH), null, LineParams(productTypeId, neakLegalTypeId, query));
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful ? result.Data : 0;
        }

        public async Task DeleteReportPrescription(int reportId, int prescriptionId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // Returns nothing, so success or failure is visible only through the callbacks.
            var result = await apiClient.SendAuthenticatedRequest(HttpMethod.Delete, LinesPath(reportId, prescriptionId.ToString()));
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
        }

        public async Task<bool> ReportAddPrescription(int reportId, FinanceReportPrescriptionType type, IEnumerable<FinancedProductIds> prescriptions, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // The enum member's name becomes the type query value, so renaming a member of
            // FinanceReportPrescriptionType changes what the backend receives.
            var query = new Dictionary<string, string> { { TYPE_PARAM, type.ToString() } };
            // The sequence is turned into a list before it is serialized, so a lazy sequence is
            // enumerated once here.
            var result = await apiClient.SendAuthenticatedJsonRequest(HttpMethod.Post, LinesPath(reportId), prescriptions.ToList(), query);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }

        private static Dictionary<string, string> LineParams(int? productTypeId, int? neakLegalTypeId, QueryObject query)
        {
            // Starts from the query's parameters, or from an empty dictionary when no query is
            // given. The optional filters are then set by indexer, so a key already in the query
            // is overwritten rather than throwing. For example, productTypeId 5 with
            // neakLegalTypeId null adds only productTypeId=5.
            var parameters = query?.GetQueryParams() ?? new Dictionary<string, string>();
            if (productTypeId != null)
                parameters[PRODUCT_TYPE_PARAM] = productTypeId.ToString();
            if (neakLegalTypeId != null)
                parameters[LEGAL_TYPE_PARAM] = neakLegalTypeId.ToString();
            return parameters;
        }
    }
}
