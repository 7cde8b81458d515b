namespace Velranex.Core.Shared
{
    /// <summary>
    /// Names shared by the attachment upload and its callers.
    /// </summary>
    public static class Attachment
    {
        /// <summary>
        /// What an uploaded attachment is used for.
        /// </summary>
        public enum AttachmentType
        {
            ProfilePicture,
            Document
        }
    }
}
