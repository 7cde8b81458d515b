using Velranex.Core.Dtos.General;

namespace Velranex.Communication.Dtos.Response
{
    /// <summary>
    /// The e-mail as sent to one recipient, with its outcome.
    /// </summary>
    public class SentEmailResponse
    {
        public string Subject { get; set; }
        public string RecipientEmailAddress { get; set; }
        public string TextContent { get; set; }
        public string HtmlContent { get; set; }
        public BackendResultResponse Result { get; set; }
    }
}
