using Velranex.Core.Interfaces.Services;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Client of the backend's user role endpoints.
    /// </summary>
    public class UserRoleService : IUserRoleService
    {
    }
}
