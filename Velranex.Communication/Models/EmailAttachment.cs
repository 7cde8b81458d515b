/*
 * Describes one email attachment by its media type, its file name and a Stream that holds its
 * content.
 */
using System.IO;

namespace Velranex.Communication.Models
{
    public class EmailAttachment
    {
        public string MimeType { get; set; } // see https://en.wikipedia.org/wiki/Media_type
        public string FileName { get; set; }
        public Stream Data { get; set; }
    }
}
