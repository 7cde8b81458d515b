namespace Velranex.Prescription.Models.Language
{
    /// <summary>
    /// Texts of the ReportInvalidPrescription part of the Report module.
    /// </summary>
    public class ReportReportInvalidPrescriptionLM
    {
        public string InvalidProducts { get; set; } = nameof(InvalidProducts);
        public string RecipeErrors { get; set; } = nameof(RecipeErrors);
        public string RecipeId { get; set; } = nameof(RecipeId);
    }
}
