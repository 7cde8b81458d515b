/*
 * Collects validation results for each text field of each channel, each as a dictionary of
 * TemplateValidation keyed by string, plus an overall HasErrors flag that is set on its own.
 */
using Velranex.Communication.Shared;
using System.Collections.Generic;

namespace Velranex.Communication.Models
{
    public class NotificationTemplateValidation
    {
        public bool HasErrors { get; set; }
        /// <summary>
        /// None of the six dictionaries has an initializer, so each stays null until it is
        /// assigned.
        /// </summary>
        public Dictionary<string, TemplateValidation> EmailSubject { get; set; }
        public Dictionary<string, TemplateValidation> EmailPlainText { get; set; }
        public Dictionary<string, TemplateValidation> EmailHtmlText { get; set; }
        public Dictionary<string, TemplateValidation> SmsContent { get; set; }
        public Dictionary<string, TemplateValidation> PushTitle { get; set; }
        public Dictionary<string, TemplateValidation> PushBody { get; set; }
    }
}
