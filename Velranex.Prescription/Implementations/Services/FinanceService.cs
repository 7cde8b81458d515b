/*
 * Calls the backend for the financing of single prescriptions and for the lists of prescriptions
 * that are valid or invalid for a finance report in a period. Each method sends one authenticated
 * request and passes the result and the caller's callbacks to the error service. It then reduces
 * the result to a bool or a list, giving an empty list on failure. Both period lists get their
 * start, end and paging parameters from PeriodParams, and the valid list adds a reported flag on
 * top.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.Mdp;
using Velranex.Prescription.Models.MdpFinance;

namespace Velranex.Prescription.Implementations.Services
{
    /// <summary>
    /// Client of the financing endpoints: a prescription's data under "prescription/{id}/finance",
    /// the period's prescriptions under "finance/invalid" and "finance/valid" (start and end as
    /// dates).
    /// </summary>
    public class FinanceService : IFinanceService
    {
        public const string PRESCRIPTION_PATH = "prescription";
        public const string FINANCE_PATH = "finance";
        public const string INVALID_PATH = "invalid";
        public const string VALID_PATH = "valid";
        public const string START_PARAM = "start";
        public const string END_PARAM = "end";
        public const string REPORTED_PARAM = "reported";

        private readonly IAuthenticatedApiClientServiceV2 apiClient;
        private readonly IErrorService errorService;

        public FinanceService(IAuthenticatedApiClientServiceV2 apiClient, IErrorService errorService)
        {
            this.apiClient = apiClient;
            this.errorService = errorService;
        }

        public async Task<bool> CreateFinance(int prescriptionId, FinanceData financeData, List<DispenseProduct> products, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // The body wraps both parts under FinanceData and Products, the property names the
            // serializer writes.
            var body = new { FinanceData = financeData, Products = products };
            var result = await apiClient.SendAuthenticatedJsonRequest(HttpMethod.Post, new List<string> { PRESCRIPTION_PATH, prescriptionId.ToString(), FINANCE_PATH }, body);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }

        public async Task<bool> EditFinance(int prescriptionId, Dictionary<string, object> changes, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // The changes dictionary is sent as the PATCH body exactly as it is, so its keys must
            // be names the backend accepts; nothing is checked here.
            var result = await apiClient.SendAuthenticatedJsonRequest(HttpMethod.Patch, new List<string> { PRESCRIPTION_PATH, prescriptionId.ToString(), FINANCE_PATH }, changes);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }

        public async Task<List<InvalidPrescriptionForFinanceReport>> GetInvalidFinanceProducts(DateTime start, DateTime end, QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            var result = await apiClient.SendAuthenticatedRequest<List<InvalidPrescriptionForFinanceReport>, List<InvalidPrescriptionForFinanceReport>>(HttpMethod.Get, new List<string> { FINANCE_PATH, INVALID_PATH }, null, PeriodParams(start, end, query));
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            // Gives an empty list both on failure and when the body is missing, so errors reach
            // callers only through the callbacks.
            return result.IsSuccessful && result.Data != null ? result.Data : new List<InvalidPrescriptionForFinanceReport>();
        }

        public async Task<List<ValidPrescriptionForFinanceReport>> GetValidFinanceProducts(DateTime start, DateTime end, bool reported, QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            var parameters = PeriodParams(start, end, query);
            // bool.ToString gives True or False, so it is lowered to true or false. Because it is
            // set after PeriodParams, it overrides any reported key the query carried.
            parameters[REPORTED_PARAM] = reported.ToString().ToLowerInvariant();
            var result = await apiClient.SendAuthenticatedRequest<List<ValidPrescriptionForFinanceReport>, List<ValidPrescriptionForFinanceReport>>(HttpMethod.Get, new List<string> { FINANCE_PATH, VALID_PATH }, null, parameters);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful && result.Data != null ? result.Data : new List<ValidPrescriptionForFinanceReport>();
        }

        private static Dictionary<string, string> PeriodParams(DateTime start, DateTime end, QueryObject query)
        {
            // Dates are written as year-month-day with the time of day dropped, so any time on the
            // end day gives the same end value. The indexer overwrites any start or end already
            // present in the query's parameters.
            var parameters = query?.GetQueryParams() ?? new Dictionary<string, string>();
            parameters[START_PARAM] = start.ToString("yyyy-MM-dd");
            parameters[END_PARAM] = end.ToString("yyyy-MM-dd");
            return parameters;
        }
    }
}
