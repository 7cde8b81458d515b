/*
 * Sends the EESZT prescription requests to the backend, always naming the organisation whose
 * nickname is given. Listing and fetching use GET with the nickname in the query string. Import
 * and import of the dispense use POST with the nickname in an OrganizationNicknameDto body. Every
 * result goes through errorService.ProcessCallbacks first. The list then falls back to an empty
 * list on failure, and the other three return null.
 */
using Velranex.Core.Dtos.Eeszt;
using Velranex.Core.Interfaces.Services;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.Mdp;
using Velranex.Prescription.Models.Mdp.Eeszt;
using Velranex.Prescription.Shared.Common;

namespace Velranex.Prescription.Implementations.Services
{
    /// <summary>
    /// Client of the "eeszt/prescription" endpoints. The backend calls EESZT in the name of the
    /// organisation whose nickname is sent.
    /// </summary>
    public class EesztPrescriptionService : IEesztPrescriptionService
    {
        /// <summary>
        /// Path segments: the API client joins them, e.g. into eeszt/prescription/{eesztId}/import.
        /// </summary>
        public const string EESZT_PATH = "eeszt";
        public const string PRESCRIPTION_PATH = "prescription";
        public const string IMPORT_PATH = "import";
        public const string IMPORT_DISPENSE_PATH = "import_dispense";
        /// <summary>
        /// Only the date part is sent, so any time of day on from or to is dropped.
        /// </summary>
        private const string DATE_FORMAT = "yyyy-MM-dd";

        private readonly IAuthenticatedApiClientServiceV2 apiClient;
        private readonly IErrorService errorService;

        public EesztPrescriptionService(IAuthenticatedApiClientServiceV2 apiClient, IErrorService errorService)
        {
            this.apiClient = apiClient;
            this.errorService = errorService;
        }

        /// <summary>
        /// The range goes by day: from its first day to its last, e.g. from=2024-01-01&amp;to=2024-03-10.
        /// </summary>
        public async Task<List<EesztPrescriptionHeader>> EesztPrescriptionList(int userId, DateTime from, DateTime to, string organizationNickname, MedicalDevicePrescriptionStatus? eesztStatus = null, bool status = false, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // status is bool.ToString, so it travels as "True" or "False". userId goes as its
            // decimal text.
            var query = new Dictionary<string, string>
            {
                { "userId", userId.ToString() },
                { "from", from.ToString(DATE_FORMAT) },
                { "to", to.ToString(DATE_FORMAT) },
                { "organizationNickname", organizationNickname },
                { "status", status.ToString() }
            };
            // eesztStatus is added only when given, as the enum value's ToString text, and
            // otherwise the parameter is left out.
            if (eesztStatus != null)
                query["eesztStatus"] = eesztStatus.ToString();

            // GET with no body, and the whole filter goes in the query string.
            var result = await apiClient.SendAuthenticatedRequest<List<EesztPrescriptionHeader>, List<EesztPrescriptionHeader>>(HttpMethod.Get, new List<string> { EESZT_PATH, PRESCRIPTION_PATH }, null, query);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            // A failed call or a null payload both give an empty list.
            return result.IsSuccessful && result.Data != null ? result.Data : new List<EesztPrescriptionHeader>();
        }

        public async Task<EesztPrescription> EesztGetPrescription(string eesztId, string organizationNickname, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            var query = new Dictionary<string, string> { { "organizationNickname", organizationNickname } };
            // Fetches one prescription by its EESZT id, and gives null when the call fails.
            var result = await apiClient.SendAuthenticatedRequest<EesztPrescription, EesztPrescription>(HttpMethod.Get, new List<string> { EESZT_PATH, PRESCRIPTION_PATH, eesztId }, null, query);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful ? result.Data : null;
        }

        public async Task<MdPrescriptionList> EesztPrescriptionImport(string eesztId, string organizationNickname, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // POSTs to eeszt/prescription/{eesztId}/import. The backend's answer comes back as an
            // MdPrescriptionList, or null on failure.
            var result = await apiClient.SendAuthenticatedJsonRequest<MdPrescriptionList, MdPrescriptionList>(HttpMethod.Post, new List<string> { EESZT_PATH, PRESCRIPTION_PATH, eesztId, IMPORT_PATH }, new OrganizationNicknameDto { OrganizationNickname = organizationNickname });
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful ? result.Data : null;
        }

        public async Task<GetEesztStatusDto> EesztPrescriptionImportDispense(string eesztId, string organizationNickname, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // Same body as the import but sent to import_dispense. The answer is an EESZT status
            // DTO, or null on failure.
            var result = await apiClient.SendAuthenticatedJsonRequest<GetEesztStatusDto, GetEesztStatusDto>(HttpMethod.Post, new List<string> { EESZT_PATH, PRESCRIPTION_PATH, eesztId, IMPORT_DISPENSE_PATH }, new OrganizationNicknameDto { OrganizationNickname = organizationNickname });
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful ? result.Data : null;
        }
    }
}
