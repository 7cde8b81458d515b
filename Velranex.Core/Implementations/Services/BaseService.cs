using Velranex.Core.Interfaces.Services;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Client of the backend's base endpoints.
    /// </summary>
    public class BaseService : IBaseService
    {
    }
}
