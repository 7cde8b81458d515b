using Velranex.Core.Models.User.Registration;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Client of the backend's registration package endpoints: self sign-up with a registration
    /// code, before anyone is signed in.
    /// </summary>
    public interface IRegistrationPackageService
    {
        /// <summary>
        /// The fields the package behind the code asks for; empty when the code is not valid.
        /// </summary>
        Task<List<RegistrationPackageField>> GetRegistrationFields(string registrationCode, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<bool> Register(SelfRegistration registration, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);
    }
}
