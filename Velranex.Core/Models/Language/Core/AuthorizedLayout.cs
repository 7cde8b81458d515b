namespace Velranex.Core.Models.Language
{
    /// <summary>
    /// Texts of the layout of signed-in pages.
    /// </summary>
    public class CoreAuthorizedLayoutLM
    {
        public string Title { get; set; } = nameof(Title);
    }
}
