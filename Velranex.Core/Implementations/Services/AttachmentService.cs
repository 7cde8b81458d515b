/*
 * Uploads a stream as a multipart form and deletes attachments by id, both through the
 * authenticated client under the attachment path. Each call passes its result and the caller's
 * callbacks to the error service and awaits it before returning.
 */
using System.Net.Http.Headers;
using Velranex.Core.Dtos.Attachment;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Shared;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Client of the backend's attachment endpoints.
    /// </summary>
    public class AttachmentService : IAttachmentService
    {
        private const string ATTACHMENT_PATH = "attachment";
        private const string FILE_FIELD = "file";
        private const string FILE_NAME = "attachment";
        private const string TYPE_FIELD = "Type";
        private const string OWNER_ID_FIELD = "OwnerId";

        private readonly IAuthenticatedApiClientServiceV2 apiClient;
        private readonly IErrorService errorService;

        public AttachmentService(IAuthenticatedApiClientServiceV2 apiClient, IErrorService errorService)
        {
            this.apiClient = apiClient;
            this.errorService = errorService;
        }

        /// <summary>
        /// A multipart POST to "attachment": the file with its content type, the attachment type
        /// (by name) and the owner's id.
        /// </summary>
        public async Task<(int?, bool)> UploadFile(Stream file, string contentType, Attachment.AttachmentType attachmentType, int ownerId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // StreamContent reads the stream when the request is sent, from its current position.
            // The stream must therefore stay open and sit at the start of the file until
            // UploadFile returns.
            var fileContent = new StreamContent(file);
            fileContent.Headers.ContentType = new MediaTypeHeaderValue(contentType);
            // The file part goes under the form field "file" with the fixed file name
            // "attachment". The attachment type is sent as its enum member's name, and the owner
            // id as its decimal text.
            var content = new MultipartFormDataContent
            {
                { fileContent, FILE_FIELD, FILE_NAME },
                { new StringContent(attachmentType.ToString()), TYPE_FIELD },
                { new StringContent(ownerId.ToString()), OWNER_ID_FIELD }
            };

            var result = await apiClient.SendAuthenticatedRequest<AttachmentUploadResultResponse, AttachmentUploadResultResponse>(HttpMethod.Post, new List<string> { ATTACHMENT_PATH }, content);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            // The new id comes back only on success; a failed call, or a successful one with no
            // data, gives null, and the flag tells the two apart.
            return (result.IsSuccessful ? result.Data?.EntryId : null, result.IsSuccessful);
        }

        public async Task<bool> DeleteFile(int attachmentId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // The id is the last path segment, e.g. attachment/7.
            var result = await apiClient.SendAuthenticatedRequest(HttpMethod.Delete, new List<string> { ATTACHMENT_PATH, attachmentId.ToString() });
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }
    }
}
