namespace Velranex.Core.Models.Language
{
    /// <summary>
    /// Texts of a language model keyed by a runtime name (a type name, a culture name). Reading a
    /// key that has no text gives the key itself, like the property defaults of the models.
    /// </summary>
    public class LocalizedTextDictionary : Dictionary<string, string>
    {
        public new string this[string key]
        {
            get => TryGetValue(key, out var text) ? text : key;
            set => base[key] = value;
        }
    }
}
