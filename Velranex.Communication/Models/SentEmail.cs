/*
 * Records one sent email and its BackendResult. The subject and both content strings default to
 * empty, while the recipient address and the result start as null.
 */
using Velranex.Core.Models.General;

namespace Velranex.Communication.Models
{
    public class SentEmail
    {
        public string Subject { get; set; } = string.Empty;
        public string RecipientEmailAddress { get; set; }
        public string TextContent { get; set; } = string.Empty;
        public string HtmlContent { get; set; } = string.Empty;
        public BackendResult Result { get; set; }
    }
}
