using Velranex.Core.Interfaces.Services;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Client of the backend's log reader endpoints.
    /// </summary>
    public class LogReaderService : ILogReaderService
    {
    }
}
