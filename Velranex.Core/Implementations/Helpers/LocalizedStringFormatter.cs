using System.Globalization;
using SmartFormat.Core.Extensions;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Implementations.Helpers
{
    /// <summary>
    /// SmartFormat formatter that writes a LocalizedString placeholder in the current UI
    /// language, or in the first language that has a text.
    /// </summary>
    public class LocalizedStringFormatter : IFormatter
    {
        public string Name { get; set; } = "localized";

        public bool CanAutoDetect { get; set; } = true;

        public bool TryEvaluateFormat(IFormattingInfo formattingInfo)
        {
            if (formattingInfo.CurrentValue is not LocalizedString localizedString)
                return false;

            var language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            var text = localizedString.TryGetValue(language, out var value) && !string.IsNullOrEmpty(value)
                ? value
                : localizedString.Values.FirstOrDefault(x => !string.IsNullOrEmpty(x)) ?? string.Empty;

            formattingInfo.Write(text);
            return true;
        }
    }
}
