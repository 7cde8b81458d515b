using System.Collections.Generic;

namespace Velranex.Communication.Models
{
    /// <summary>
    /// Sends a template to known users by id; unlike the external request it carries no language,
    /// so the language must come from elsewhere.
    /// </summary>
    public class SendTemplateNotification
    {
        // Collection of recipients are identified by their unique Ids.
        public List<int> RecipientIds { get; set; }
        /// <summary>
        /// Required; identifies the template whose parts are compiled and sent.
        /// </summary>
        public int TemplateId { get; set; }
        /// <summary>
        /// If the template is associated with more subjects,
        /// one of them needs to be selected for providing
        /// subject-model compilation.
        /// </summary>
        public int? SubjectId { get; set; }
        /// <summary>
        /// Optional.
        /// </summary>
        public List<EmailAttachment> EmailAttachments { get; set; }
        /// <summary>
        /// Optional dictionary specifying<br />
        /// 1. variables declared in template and replaced during
        /// template compilation.<br />
        /// 2. variables requred by <see cref="SubjectModelCompilation"/>.
        /// </summary>
        public Dictionary<string, object> ManualParameters { get; set; }
        /// <summary>
        /// Overrides all communication channels.
        /// If set to true, all available communication ways will be used to send the notification.
        /// </summary>
        public bool OverrideCommChannels { get; set; }
        /// <summary>
        /// If set to true, the recipient will have the opportunity to obtain and modify special notification data from the backend
        /// provided to a specified frontend website. Using messaging long URLs, sensitive notification data will prevent seen. A proxy user is always
        /// created in the backend database to represent a foreign recipient. Its username is the same as RecipientAddressData.RecipientEmailAddress
        /// and removed after recipient responds.
        /// Set to false to just notify the recipient.
        /// </summary>
        public bool TrackingRequired { get; set; }
    }
}
