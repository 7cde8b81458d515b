namespace Velranex.Prescription.Models.Language
{
    /// <summary>
    /// Texts of the ReportList part of the Report module.
    /// </summary>
    public class ReportReportListLM
    {
        public string ReportDetail { get; set; } = nameof(ReportDetail);
    }
}
