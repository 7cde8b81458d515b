/*
 * Lists user roles with an authenticated GET on user_role, mapped from UserRoleResponse to
 * UserRole. The callback for the result kind runs before the list is returned.
 */
using Velranex.Core.Dtos.User.Response;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.User;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Client of the backend's user role endpoints ("user_role").
    /// </summary>
    public class UserRoleService : IUserRoleService
    {
        private const string USER_ROLE_PATH = "user_role";

        private readonly IAuthenticatedApiClientServiceV2 apiClient;
        private readonly IErrorService errorService;

        public UserRoleService(IAuthenticatedApiClientServiceV2 apiClient, IErrorService errorService)
        {
            this.apiClient = apiClient;
            this.errorService = errorService;
        }

        /// <summary>
        /// The query is optional; without it no query parameters are sent.
        /// </summary>
        public async Task<List<UserRole>> Get(QueryObject? query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            var result = await apiClient.SendAuthenticatedRequest<List<UserRoleResponse>, List<UserRole>>(HttpMethod.Get, new List<string> { USER_ROLE_PATH }, null, query?.GetQueryParams());
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            // Failure or missing data gives an empty list, never null.
            return result.IsSuccessful && result.Data != null ? result.Data : new List<UserRole>();
        }
    }
}
