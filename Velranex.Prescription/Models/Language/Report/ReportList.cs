/*
 * Labels and messages of the report list, for a new report, its detail, validation, the SHA code
 * and submission to NEAK, with texts for login failure and validation errors. Each text defaults
 * to its own name, so an untranslated NeakLoginFailed message shows just "NeakLoginFailed".
 */
namespace Velranex.Prescription.Models.Language
{
    /// <summary>
    /// Texts of the ReportList part of the Report module.
    /// </summary>
    public class ReportReportListLM
    {
        public string NeakLoginFailed { get; set; } = nameof(NeakLoginFailed);
        public string NewReport { get; set; } = nameof(NewReport);
        public string ReportDetail { get; set; } = nameof(ReportDetail);
        public string ReportSubmitted { get; set; } = nameof(ReportSubmitted);
        public string ReportValidated { get; set; } = nameof(ReportValidated);
        public string ShaCode { get; set; } = nameof(ShaCode);
        public string SubmitToNeak { get; set; } = nameof(SubmitToNeak);
        public string ValidateReport { get; set; } = nameof(ValidateReport);
        public string ValidationErrors { get; set; } = nameof(ValidationErrors);
    }
}
