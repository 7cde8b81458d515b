namespace Velranex.Tag.Models.Language
{
    /// <summary>
    /// Texts of the tag menu group and its entry.
    /// </summary>
    public class TagMenuLM
    {
        public string Tags { get; set; } = nameof(Tags);
        public string PatientTag { get; set; } = nameof(PatientTag);
    }
}
