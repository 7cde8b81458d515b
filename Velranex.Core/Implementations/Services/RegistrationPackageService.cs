/*
 * GetRegistrationFields fetches the fields a registration code asks for. Register posts the code,
 * the filled values and a password. Both calls go through the plain API client, and each runs the
 * callback for the result kind before returning.
 */
using Velranex.Core.Dtos.User.Request;
using Velranex.Core.Dtos.User.Response;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.User.Registration;
using Velranex.Core.Shared.User;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Client of the backend's registration endpoints ("registration", "registration/fields"),
    /// sent without a login token.
    /// </summary>
    public class RegistrationPackageService : IRegistrationPackageService
    {
        private const string REGISTRATION_PATH = "registration";
        private const string FIELDS_PATH = "fields";
        private const string CODE_PARAM = "code";

        private readonly IApiClientServiceV2 apiClient;
        private readonly IErrorService errorService;

        public RegistrationPackageService(IApiClientServiceV2 apiClient, IErrorService errorService)
        {
            this.apiClient = apiClient;
            this.errorService = errorService;
        }

        public async Task<List<RegistrationPackageField>> GetRegistrationFields(string registrationCode, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // The code travels as the code query parameter of GET registration/fields.
            var result = await apiClient.SendRequest<List<RegistrationPackageFieldResponse>, List<RegistrationPackageField>>(HttpMethod.Get, new List<string> { REGISTRATION_PATH, FIELDS_PATH }, null, new Dictionary<string, string> { [CODE_PARAM] = registrationCode });
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            // Failure or missing data gives an empty list rather than null.
            return result.IsSuccessful && result.Data != null ? result.Data : new List<RegistrationPackageField>();
        }

        /// <summary>
        /// Sends the required fields and the optional ones that were filled in.
        /// </summary>
        public async Task<bool> Register(SelfRegistration registration, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // This is a copy, so the registration's own required-field dictionary stays unchanged;
            // required values are sent even when empty.
            var fields = new Dictionary<UserCreationField, object>(registration.RequiredRegistrationFields);
            foreach (var (field, value) in registration.OptionalRegistrationFields)
            {
                // Optional values that are null or the empty string are dropped, e.g. {Phone: ""}
                // is left out and {Phone: "123"} is added. An optional field with the same key as
                // a required one overwrites it.
                if (value is not null && value is not "")
                    fields[field] = value;
            }

            var request = new RegistrationRequest { RegistrationCode = registration.RegistrationCode, RegistrationFields = fields, Password = registration.Password };
            // No response type is given, so only success counts.
            var result = await apiClient.SendJsonRequest(HttpMethod.Post, new List<string> { REGISTRATION_PATH }, request);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }
    }
}
