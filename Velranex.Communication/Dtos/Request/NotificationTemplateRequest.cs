using System.Collections.Generic;
using Velranex.Communication.Dtos.Common;
using Velranex.Communication.Shared;
using Velranex.Core.Dtos.Base;

namespace Velranex.Communication.Dtos.Request
{
    /// <summary>
    /// A template to create or edit: its parts, languages and manual parameters.
    /// </summary>
    public class NotificationTemplateRequest : NamedRequestBase
    {
        public EmailTemplateDto EmailTemplate { get; set; }
        public SmsTemplateDto SmsTemplate { get; set; }
        public PushTemplateDto PushTemplate { get; set; }
        public IEnumerable<string> SupportedLanguages { get; set; }
        public Dictionary<string, TemplateVariable> ManualParameters { get; set; }
    }
}
