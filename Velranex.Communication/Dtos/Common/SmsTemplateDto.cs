using Velranex.Core.Shared.General;

namespace Velranex.Communication.Dtos.Common
{
    /// <summary>
    /// The SMS part of a template: its text per language.
    /// </summary>
    public class SmsTemplateDto
    {
        public LocalizedString Text { get; set; }
    }
}
