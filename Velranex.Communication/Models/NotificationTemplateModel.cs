/*
 * Describes a named notification template with optional email, SMS and push parts, the languages
 * it supports, and manual parameters keyed by string. The code does not store which parts exist;
 * it derives that from the parts themselves.
 */
using Velranex.Communication.Shared;
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Shared.General;
using System.Collections.Generic;

namespace Velranex.Communication.Models
{
    public class NotificationTemplateModel : NamedEntity
    {
        public EmailTemplateModel EmailTemplate { get; set; }
        public SmsTemplateModel SmsTemplate { get; set; }
        public PushTemplateModel PushTemplate { get; set; }
        /// <summary>
        /// Builds a new list on every read and adds Email, Sms and Push, in that order, for each
        /// part that is not null. For example, email and push set with SMS null gives [Email,
        /// Push], and all three null gives an empty list. Changes to the returned list are not
        /// kept.
        /// </summary>
        public List<NotificationType> ContainsElements
        {
            get
            {
                var containsElements = new List<NotificationType>();
                if (EmailTemplate != null)
                {
                    containsElements.Add(NotificationType.Email);
                }
                if (SmsTemplate != null)
                {
                    containsElements.Add(NotificationType.Sms);
                }
                if (PushTemplate != null)
                {
                    containsElements.Add(NotificationType.Push);
                }
                return containsElements;
            }
        }
        /// <summary>
        /// Two-letter code representing languages supported by the template.
        /// </summary>
        public IEnumerable<string> SupportedLanguages { get; set; } = new List<string>();

        public Dictionary<string, TemplateVariable> ManualParameters { get; set; } = new Dictionary<string, TemplateVariable>();
    }
}
