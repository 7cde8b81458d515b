using Velranex.Core.Shared;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Client of the backend's attachment endpoints.
    /// </summary>
    public interface IAttachmentService
    {
        /// <summary>
        /// Uploads a file for the owner user; returns the new attachment's id and whether the
        /// upload succeeded.
        /// </summary>
        Task<(int?, bool)> UploadFile(Stream file, string contentType, Attachment.AttachmentType attachmentType, int ownerId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<bool> DeleteFile(int attachmentId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);
    }
}
