/*
 * Holds the result of checking a template's texts. It has one flag for any error, then one
 * dictionary per checked text: e-mail subject, plain and HTML text, SMS content, push title and
 * push body. Each dictionary maps a string key to that text's TemplateValidationResponse.
 */
using System.Collections.Generic;

namespace Velranex.Communication.Dtos.Response
{
    /// <summary>
    /// The checks of a template's texts, per part and language.
    /// </summary>
    public class NotificationTemplateValidationResponse
    {
        public bool HasErrors { get; set; }
        public Dictionary<string, TemplateValidationResponse> EmailSubject { get; set; }
        public Dictionary<string, TemplateValidationResponse> EmailPlainText { get; set; }
        public Dictionary<string, TemplateValidationResponse> EmailHtmlText { get; set; }
        public Dictionary<string, TemplateValidationResponse> SmsContent { get; set; }
        public Dictionary<string, TemplateValidationResponse> PushTitle { get; set; }
        public Dictionary<string, TemplateValidationResponse> PushBody { get; set; }
    }
}
