using Velranex.Core.Interfaces.Services;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Client of the backend's http relay endpoints.
    /// </summary>
    public class HttpRelayService : IHttpRelayService
    {
    }
}
