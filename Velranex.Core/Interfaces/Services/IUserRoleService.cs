/*
 * Declares the client for fetching user roles from the backend, with an optional query and
 * optional callbacks for each kind of result.
 */
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.User;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Client of the backend's user role endpoints.
    /// </summary>
    public interface IUserRoleService
    {
        /// <summary>
        /// Each callback is optional and matches one kind of backend result: success, logic error,
        /// syntax error or unspecified error.
        /// </summary>
        Task<List<UserRole>> Get(QueryObject? query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);
    }
}
