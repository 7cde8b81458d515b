/*
 * Holds an email template's subject, plain-text content and HTML content, each created as a new
 * LocalizedString so that none is null after construction.
 */
using Velranex.Core.Shared.General;

namespace Velranex.Communication.Models
{
    public class EmailTemplateModel
    {
        public LocalizedString Subject { get; set; } = new LocalizedString();
        public LocalizedString TextContent { get; set; } = new LocalizedString();
        public LocalizedString HtmlContent { get; set; } = new LocalizedString();
    }
}
