/*
 * Holds an SMS template's text as a LocalizedString created on construction.
 */
using Velranex.Core.Shared.General;

namespace Velranex.Communication.Models
{
    public class SmsTemplateModel
    {
        public LocalizedString Text { get; set; } = new LocalizedString();
    }
}
