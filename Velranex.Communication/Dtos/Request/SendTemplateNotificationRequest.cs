using System.Collections.Generic;
using Velranex.Communication.Dtos.Common;

namespace Velranex.Communication.Dtos.Request
{
    /// <summary>
    /// Sends a template to users given by id, with the manual parameter values.
    /// </summary>
    public class SendTemplateNotificationRequest
    {
        public List<int> RecipientIds { get; set; }
        public int TemplateId { get; set; }
        public int? SubjectId { get; set; }
        public List<EmailAttachment> EmailAttachments { get; set; }
        public Dictionary<string, object> ManualParameters { get; set; }
        public bool OverrideCommChannels { get; set; }
        public bool TrackingRequired { get; set; }
    }
}
