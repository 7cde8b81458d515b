namespace Velranex.Tag.Models.Language
{
    /// <summary>
    /// Texts of the tag list, the tag dialog and the user tag dialog; ConfirmTagDelete gets the
    /// tag's name as {0}.
    /// </summary>
    public class TagPagesTagsLM
    {
        public string NewTag { get; set; } = nameof(NewTag);
        public string EditTag { get; set; } = nameof(EditTag);
        public string DeleteTag { get; set; } = nameof(DeleteTag);
        public string PatientTab { get; set; } = nameof(PatientTab);
        public string Name { get; set; } = nameof(Name);
        public string Type { get; set; } = nameof(Type);
        public string Color { get; set; } = nameof(Color);
        public string Created { get; set; } = nameof(Created);
        public string ConfirmTagDelete { get; set; } = nameof(ConfirmTagDelete);
        public string ColorCode { get; set; } = nameof(ColorCode);
        public string SelectColor { get; set; } = nameof(SelectColor);
        public string EnterTagColor { get; set; } = nameof(EnterTagColor);
    }
}
