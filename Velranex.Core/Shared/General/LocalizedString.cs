namespace Velranex.Core.Shared.General
{
    /// <summary>
    /// A text in several languages, keyed by the two-letter language code.
    /// </summary>
    public class LocalizedString : Dictionary<string, string>
    {
        public LocalizedString()
        {
        }

        public LocalizedString(IDictionary<string, string> values)
            : base(values)
        {
        }

        /// <summary>
        /// Adds every language that is still missing, with an empty text; existing texts are kept.
        /// </summary>
        public void UpdateLocalizedString(List<string> languages)
        {
            foreach (var language in languages)
            {
                if (!ContainsKey(language))
                    Add(language, string.Empty);
            }
        }
    }
}
