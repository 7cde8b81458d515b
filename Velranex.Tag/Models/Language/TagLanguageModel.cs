using Velranex.Core.Models.Language;

namespace Velranex.Tag.Models.Language
{
    /// <summary>
    /// Texts of the Tag module. Every text defaults to its own property name, so a missing
    /// translation shows the key.
    /// </summary>
    public class TagLanguageModel : LanguageModelBase
    {
        public TagMenuLM Menu { get; set; } = new();
        public TagPagesLM Pages { get; set; } = new();
        public TagPluginsLM Plugins { get; set; } = new();
    }
}
