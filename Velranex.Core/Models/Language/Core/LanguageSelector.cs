namespace Velranex.Core.Models.Language
{
    /// <summary>
    /// Texts of the language selector.
    /// </summary>
    public class CoreLanguageSelectorLM
    {
        public CoreLanguageSelectorLanguageLM Language { get; set; } = new();
    }

    /// <summary>
    /// Names of the languages; CultureNames is keyed by the culture's display name.
    /// </summary>
    public class CoreLanguageSelectorLanguageLM
    {
        public LocalizedTextDictionary CultureNames { get; set; } = new();
    }
}
