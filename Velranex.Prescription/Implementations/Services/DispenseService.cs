/*
 * Calls the backend's dispense endpoints for one prescription through the authenticated API
 * client, with paths built by DispensePath. Each JSON call passes its result to
 * errorService.ProcessCallbacks together with the caller's optional callbacks. It then returns the
 * data (null on failure), a success flag, or for subsidies an empty list instead of null. Receipt
 * PDFs do not use the API client. GetFile fetches them with the plain HttpClient and the bearer
 * token taken from the authentication service, then buffers the bytes into a stream.
 */
using System.Net.Http.Headers;
using Velranex.Core.Interfaces.Services;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.Mdp;

namespace Velranex.Prescription.Implementations.Services
{
    /// <summary>
    /// Client of the dispense endpoints under "prescription/{id}/dispense": the booking, the
    /// dispense details and their products. Subsidy categories come from
    /// "dispense/subsidization/{deviceId}"; receipts are raw PDF files, not envelopes.
    /// </summary>
    public class DispenseService : IDispenseService
    {
        /// <summary>
        /// The API client takes these as separate path segments, but GetFile joins them with
        /// slashes into one relative URL.
        /// </summary>
        public const string PRESCRIPTION_PATH = "prescription";
        public const string DISPENSE_PATH = "dispense";
        public const string DETAILS_PATH = "details";
        public const string PRODUCT_PATH = "product";
        public const string SUBSIDIZATION_PATH = "subsidization";
        public const string RECEIPT_PATH = "receipt";
        /// <summary>
        /// The name of the query parameter that carries a comma-separated list of ids, used by both
        /// the product delete and the batch receipt.
        /// </summary>
        public const string IDS_PARAM = "ids";

        private readonly IAuthenticatedApiClientServiceV2 apiClient;
        private readonly IErrorService errorService;
        private readonly IAuthenticationService authentication;
        /// <summary>
        /// Only GetFile uses this client, for the binary receipt downloads that skip the JSON
        /// envelope.
        /// </summary>
        private readonly HttpClient httpClient;

        public DispenseService(IAuthenticatedApiClientServiceV2 apiClient, IErrorService errorService, IAuthenticationService authentication, HttpClient httpClient)
        {
            this.apiClient = apiClient;
            this.errorService = errorService;
            this.authentication = authentication;
            this.httpClient = httpClient;
        }

        /// <summary>
        /// Example: DispensePath(42, DETAILS_PATH) gives ["prescription", "42", "dispense",
        /// "details"], and with no extra parts it ends at "dispense".
        /// </summary>
        private static List<string> DispensePath(int prescriptionId, params string[] parts)
            => new List<string> { PRESCRIPTION_PATH, prescriptionId.ToString(), DISPENSE_PATH }.Concat(parts).ToList();

        /// <summary>
        /// Books the prescription for the given release time and patient.
        /// </summary>
        public async Task<DispenseData> CreateDispense(int prescriptionId, Dispense dispense, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // POSTs the booking to prescription/{id}/dispense and returns the created dispense, or
            // null after the error callbacks have run.
            var result = await apiClient.SendAuthenticatedJsonRequest<DispenseData, DispenseData>(HttpMethod.Post, DispensePath(prescriptionId), dispense);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful ? result.Data : null;
        }

        /// <summary>
        /// Dispenses a booked prescription: its products and the handover receipt.
        /// </summary>
        public async Task<DispenseData> CreateDispenseDetails(int prescriptionId, DispenseDetails dispenseDetails, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // Same path as the booking with "details" appended, and the same null-on-failure
            // return.
            var result = await apiClient.SendAuthenticatedJsonRequest<DispenseData, DispenseData>(HttpMethod.Post, DispensePath(prescriptionId, DETAILS_PATH), dispenseDetails);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful ? result.Data : null;
        }

        /// <summary>
        /// PATCHes a map of field names to new values. This overload returns nothing, so its
        /// outcome is known only through the callbacks, and onSuccess is required.
        /// </summary>
        public async Task EditDispense(int prescriptionId, Dictionary<string, object> changes, BackendResultDelegate onSuccess, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            var result = await apiClient.SendAuthenticatedJsonRequest(HttpMethod.Patch, DispensePath(prescriptionId), changes);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
        }

        /// <summary>
        /// Passes no callbacks, so the error service's default handling applies, and the caller
        /// gets only the success flag.
        /// </summary>
        public async Task<bool> EditDispense(int prescriptionId, Dictionary<string, object> changes)
        {
            var result = await apiClient.SendAuthenticatedJsonRequest(HttpMethod.Patch, DispensePath(prescriptionId), changes);
            await errorService.ProcessCallbacks(result);
            return result.IsSuccessful;
        }

        public async Task<bool> AddDispenseProducts(int prescriptionId, List<DispenseProduct> products, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // All products go in one POST to .../dispense/product, so the whole list succeeds or
            // fails as a single request.
            var result = await apiClient.SendAuthenticatedJsonRequest(HttpMethod.Post, DispensePath(prescriptionId, PRODUCT_PATH), products);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }

        /// <summary>
        /// Each product goes as its EntryId with the changed values, as the prescription products do.
        /// </summary>
        public async Task<bool> EditDispenseProducts(int prescriptionId, List<(int, Dictionary<string, object>)> products, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // Example: the tuple (5, changes) becomes { EntryId = 5, Changes = changes }, and the
            // list keeps its order.
            var body = products.Select(x => new { EntryId = x.Item1, Changes = x.Item2 }).ToList();
            var result = await apiClient.SendAuthenticatedJsonRequest(HttpMethod.Patch, DispensePath(prescriptionId, PRODUCT_PATH), body);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }

        public async Task<bool> DeleteDispenseProducts(int prescriptionId, List<int> productIds, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // Example: ids [3, 7, 9] become ids=3,7,9. An empty list sends ids with an empty
            // value.
            var query = new Dictionary<string, string> { { IDS_PARAM, string.Join(",", productIds) } };
            // DELETE sends no body, and the ids travel only in the query string.
            var result = await apiClient.SendAuthenticatedRequest(HttpMethod.Delete, DispensePath(prescriptionId, PRODUCT_PATH), null, query);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }

        public async Task<List<Subsidization>> GetDispenseSubsidization(int medicalDeviceEntryId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // This path is not under a prescription:
            // dispense/subsidization/{medicalDeviceEntryId}.
            var result = await apiClient.SendAuthenticatedRequest<List<Subsidization>, List<Subsidization>>(HttpMethod.Get, new List<string> { DISPENSE_PATH, SUBSIDIZATION_PATH, medicalDeviceEntryId.ToString() });
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            // A failed call or a null payload both give an empty list, so callers can enumerate
            // the result without a null check.
            return result.IsSuccessful && result.Data != null ? result.Data : new List<Subsidization>();
        }

        /// <summary>
        /// One prescription's receipt, from prescription/{id}/dispense/receipt.
        /// </summary>
        public Task<Stream> GetDispenseReceipt(int prescriptionId)
            => GetFile($"{PRESCRIPTION_PATH}/{prescriptionId}/{DISPENSE_PATH}/{RECEIPT_PATH}");

        /// <summary>
        /// Several receipts in one file. Example: ids [1, 2] build dispense/receipt?ids=1,2.
        /// </summary>
        public Task<Stream> GetDispenseReceipt(List<int> prescriptionIds)
            => GetFile($"{DISPENSE_PATH}/{RECEIPT_PATH}?{IDS_PARAM}={string.Join(",", prescriptionIds)}");

        /// <summary>
        /// The file as a MemoryStream (the printing reads its bytes), or null when it can't be had.
        /// </summary>
        private async Task<Stream> GetFile(string path)
        {
            // The path is relative, so the request resolves against the HttpClient's BaseAddress.
            var request = new HttpRequestMessage(HttpMethod.Get, path);
            // Without a token the request is still sent, but with no Authorization header.
            var token = await authentication.GetLoginToken();
            if (token != null)
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token.Value);

            try
            {
                var response = await httpClient.SendAsync(request);
                // Any non-success status gives null instead of throwing.
                if (!response.IsSuccessStatusCode)
                    return null;

                // The whole body is read into memory before it is returned.
                return new MemoryStream(await response.Content.ReadAsByteArrayAsync());
            }
            catch (HttpRequestException)
            {
                // Only HttpRequestException, a transport failure, is turned into null, and other
                // exceptions propagate to the caller.
                return null;
            }
        }
    }
}
