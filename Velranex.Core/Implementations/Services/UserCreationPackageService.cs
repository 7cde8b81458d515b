using Velranex.Core.Interfaces.Services;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Client of the backend's user creation package endpoints.
    /// </summary>
    public class UserCreationPackageService : IUserCreationPackageService
    {
    }
}
