using Velranex.Core.Shared.General;

namespace Velranex.Communication.Dtos.Common
{
    /// <summary>
    /// The e-mail part of a template: subject, plain text and HTML per language.
    /// </summary>
    public class EmailTemplateDto
    {
        public LocalizedString Subject { get; set; }
        public LocalizedString TextContent { get; set; }
        public LocalizedString HtmlContent { get; set; }
    }
}
