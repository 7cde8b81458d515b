namespace Velranex.Prescription.Models.Language
{
    /// <summary>
    /// Texts of the ReportValidPrescriptionList part of the Report module.
    /// </summary>
    public class ReportReportValidPrescriptionListLM
    {
        public string AlreadyInReport { get; set; } = nameof(AlreadyInReport);
        public string Patient { get; set; } = nameof(Patient);
    }
}
