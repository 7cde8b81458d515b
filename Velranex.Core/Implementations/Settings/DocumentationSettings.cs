namespace Velranex.Core.Implementations.Settings
{
    /// <summary>
    /// The "Documentation" section: the user guide path of each role.
    /// </summary>
    public class DocumentationSettings
    {
        public Dictionary<string, string> UserGuides { get; set; } = new();
    }
}
