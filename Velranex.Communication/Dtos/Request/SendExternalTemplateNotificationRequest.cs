using System.Collections.Generic;
using Velranex.Communication.Dtos.Common;

namespace Velranex.Communication.Dtos.Request
{
    /// <summary>
    /// Sends a template to e-mail addresses and phone numbers, in the given language.
    /// </summary>
    public class SendExternalTemplateNotificationRequest
    {
        public List<EmailAddressPhoneNumberPairRequest> RecipientAddressData { get; set; }
        public string PreferredLanguage { get; set; }
        public int TemplateId { get; set; }
        public List<EmailAttachment> EmailAttachments { get; set; }
        public Dictionary<string, object> ManualParameters { get; set; }
        public bool TrackingRequired { get; set; }
    }
}
