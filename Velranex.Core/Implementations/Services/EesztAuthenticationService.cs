using Velranex.Core.Interfaces.Services;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Client of the backend's eeszt authentication endpoints.
    /// </summary>
    public class EesztAuthenticationService : IEesztAuthenticationService
    {
    }
}
