using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.UserCreationPackage;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Client of the backend's user creation package endpoints.
    /// </summary>
    public interface IUserCreationPackageService
    {
        Task<List<UserCreationPackage>> Get(QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);
    }
}
