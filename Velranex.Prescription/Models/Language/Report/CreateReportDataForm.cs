namespace Velranex.Prescription.Models.Language
{
    /// <summary>
    /// Texts of the CreateReportDataForm part of the Report module.
    /// </summary>
    public class ReportCreateReportDataFormLM
    {
        public string ReportDescription { get; set; } = nameof(ReportDescription);
        public string SaveReport { get; set; } = nameof(SaveReport);
    }
}
