namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Client of the backend's attachment endpoints.
    /// </summary>
    public interface IAttachmentService
    {
    }
}
