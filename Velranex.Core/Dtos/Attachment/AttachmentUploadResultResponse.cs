/*
 * Returns one integer entry identifier as the outcome of an attachment upload.
 */
namespace Velranex.Core.Dtos.Attachment
{
    public class AttachmentUploadResultResponse
    {
        public int EntryId { get; set; }
    }
}
