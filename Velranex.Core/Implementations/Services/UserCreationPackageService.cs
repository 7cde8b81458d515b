/*
 * Lists user creation packages with an authenticated GET on user_creation_package, with an
 * optional QueryObject turned into query parameters. The answer is mapped from
 * UserCreationPackageResponse to UserCreationPackage.
 */
using Velranex.Core.Dtos.UserCreationPackage.Response;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.UserCreationPackage;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Client of the backend's user creation package endpoints ("user_creation_package").
    /// </summary>
    public class UserCreationPackageService : IUserCreationPackageService
    {
        private const string USER_CREATION_PACKAGE_PATH = "user_creation_package";

        private readonly IAuthenticatedApiClientServiceV2 apiClient;
        private readonly IErrorService errorService;

        public UserCreationPackageService(IAuthenticatedApiClientServiceV2 apiClient, IErrorService errorService)
        {
            this.apiClient = apiClient;
            this.errorService = errorService;
        }

        public async Task<List<UserCreationPackage>> Get(QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // A null query sends no parameters.
            var result = await apiClient.SendAuthenticatedRequest<List<UserCreationPackageResponse>, List<UserCreationPackage>>(HttpMethod.Get, new List<string> { USER_CREATION_PACKAGE_PATH }, null, query?.GetQueryParams());
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            // The callback for the result kind has run by now; failure or missing data gives an
            // empty list, never null.
            return result.IsSuccessful && result.Data != null ? result.Data : new List<UserCreationPackage>();
        }
    }
}
