using Velranex.Core.Interfaces.Services;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Client of the backend's attachment endpoints.
    /// </summary>
    public class AttachmentService : IAttachmentService
    {
    }
}
