namespace Velranex.Tag.Models.Language
{
    /// <summary>
    /// Texts of the tag pages.
    /// </summary>
    public class TagPagesLM
    {
        public TagPagesTagsLM Tags { get; set; } = new();
    }
}
