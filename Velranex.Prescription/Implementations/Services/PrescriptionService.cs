/*
 * Calls the backend's prescription endpoints. It lists and counts stored prescriptions, looks one
 * up by barcode, creates one with its products, patches it, and adds, edits or deletes its product
 * lines. Every method follows the same order: send one authenticated request built from the
 * constant path segments, give the result and the caller's four optional callbacks to the error
 * service, then reduce the result to a list, count, object, null or bool. Failures show up only as
 * an empty list, zero, null or false, so the callbacks are the only way to learn why a call
 * failed.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Models.Technical.Query;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.Mdp;

namespace Velranex.Prescription.Implementations.Services
{
    /// <summary>
    /// Client of the "prescription" endpoints. Product lines live under "prescription/{id}/product";
    /// a barcode is looked up under "prescription/barcode/{barcode}".
    /// </summary>
    public class PrescriptionService : IPrescriptionService
    {
        public const string PRESCRIPTION_PATH = "prescription";
        public const string PRODUCT_PATH = "product";
        public const string BARCODE_PATH = "barcode";
        public const string COUNT_PATH = "count";
        public const string IDS_PARAM = "ids";

        private readonly IAuthenticatedApiClientServiceV2 apiClient;
        /// <summary>
        /// Both services are injected and used by every method; the class holds no other state.
        /// </summary>
        private readonly IErrorService errorService;

        public PrescriptionService(IAuthenticatedApiClientServiceV2 apiClient, IErrorService errorService)
        {
            this.apiClient = apiClient;
            this.errorService = errorService;
        }

        public async Task<List<MdPrescriptionList>> GetPrescription(QueryObject query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // A null query sends no query parameters. The count call takes the same query, so a
            // list page and its total can share one filter.
            var result = await apiClient.SendAuthenticatedRequest<List<MdPrescriptionList>, List<MdPrescriptionList>>(HttpMethod.Get, new List<string> { PRESCRIPTION_PATH }, null, query?.GetQueryParams());
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            // Gives an empty list both on failure and when the backend returns no data.
            return result.IsSuccessful && result.Data != null ? result.Data : new List<MdPrescriptionList>();
        }

        public async Task<int> GetPrescriptionCount(QueryObject query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            var result = await apiClient.SendAuthenticatedRequest<int, int>(HttpMethod.Get, new List<string> { PRESCRIPTION_PATH, COUNT_PATH }, null, query?.GetQueryParams());
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            // Zero on failure, the same as a real count of none.
            return result.IsSuccessful ? result.Data : 0;
        }

        public async Task<MdpBarcode> GetPrescriptionDataByBarcode(string barcode, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // The barcode is a single path segment after prescription/barcode. A barcode the
            // backend rejects and a failed call both give null.
            var result = await apiClient.SendAuthenticatedRequest<MdpBarcode, MdpBarcode>(HttpMethod.Get, new List<string> { PRESCRIPTION_PATH, BARCODE_PATH, barcode });
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful ? result.Data : null;
        }

        public async Task<MdPrescriptionList> CreatePrescription(PrescriptionData data, List<PrescriptionProduct> products, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // The prescription and its products go in one body under PrescriptionData and
            // Products. The typed call reads back the stored prescription entry, which is
            // returned, or null on failure.
            var body = new { PrescriptionData = data, Products = products };
            var result = await apiClient.SendAuthenticatedJsonRequest<MdPrescriptionList, MdPrescriptionList>(HttpMethod.Post, new List<string> { PRESCRIPTION_PATH }, body);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful ? result.Data : null;
        }

        /// <summary>
        /// Sends the top-level values to replace, such as "PrescriptionData" or "Remark".
        /// </summary>
        public async Task<bool> EditPrescription(int prescriptionId, PatchData patchData, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // patchData is serialized as the body exactly as it is; this method adds nothing to
            // it.
            var result = await apiClient.SendAuthenticatedJsonRequest(HttpMethod.Patch, new List<string> { PRESCRIPTION_PATH, prescriptionId.ToString() }, patchData);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }

        public async Task<bool> AddPrescriptionProducts(int prescriptionId, List<PrescriptionProduct> products, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // Products are posted as a JSON array to the prescription's product sub-path.
            var result = await apiClient.SendAuthenticatedJsonRequest(HttpMethod.Post, new List<string> { PRESCRIPTION_PATH, prescriptionId.ToString(), PRODUCT_PATH }, products);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }

        /// <summary>
        /// Each product goes as its EntryId with the changed values, e.g. [{"EntryId":3,"Changes":{"Size":"L"}}].
        /// </summary>
        public async Task<bool> EditPrescriptionProducts(int prescriptionId, List<(int, Dictionary<string, object>)> products, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // Item1 of each tuple becomes EntryId and Item2 becomes Changes, kept in the order
            // given; an empty list sends an empty array.
            var body = products.Select(x => new { EntryId = x.Item1, Changes = x.Item2 }).ToList();
            var result = await apiClient.SendAuthenticatedJsonRequest(HttpMethod.Patch, new List<string> { PRESCRIPTION_PATH, prescriptionId.ToString(), PRODUCT_PATH }, body);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }

        public async Task<bool> DeletePrescriptionProducts(int prescriptionId, List<int> productIds, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // The ids go as one comma-joined query value, not in a body. For example, ids 3 and 8
            // give ids=3,8, and an empty list gives an empty value.
            var query = new Dictionary<string, string> { { IDS_PARAM, string.Join(",", productIds) } };
            var result = await apiClient.SendAuthenticatedRequest(HttpMethod.Delete, new List<string> { PRESCRIPTION_PATH, prescriptionId.ToString(), PRODUCT_PATH }, null, query);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }
    }
}
