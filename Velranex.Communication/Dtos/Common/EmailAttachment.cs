namespace Velranex.Communication.Dtos.Common
{
    /// <summary>
    /// An e-mail attachment on the wire; Data is the file's content.
    /// </summary>
    public class EmailAttachment
    {
        public string MimeType { get; set; }
        public string FileName { get; set; }
        public string Data { get; set; }
    }
}
