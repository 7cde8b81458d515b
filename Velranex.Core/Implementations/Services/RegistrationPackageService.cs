using Velranex.Core.Interfaces.Services;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Client of the backend's registration package endpoints.
    /// </summary>
    public class RegistrationPackageService : IRegistrationPackageService
    {
    }
}
