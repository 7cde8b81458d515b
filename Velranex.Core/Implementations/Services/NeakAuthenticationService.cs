using Velranex.Core.Interfaces.Services;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Client of the backend's neak authentication endpoints.
    /// </summary>
    public class NeakAuthenticationService : INeakAuthenticationService
    {
    }
}
