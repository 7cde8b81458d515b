namespace Velranex.Tag.Models.Language
{
    /// <summary>
    /// Texts the tag plugins show in other modules' lists and forms.
    /// </summary>
    public class TagPluginsLM
    {
        public string Tags { get; set; } = nameof(Tags);
        public string Tag { get; set; } = nameof(Tag);
    }
}
