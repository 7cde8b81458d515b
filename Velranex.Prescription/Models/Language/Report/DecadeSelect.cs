/*
 * Labels for the decade picker of the finance reports. Each property starts as its own name
 * through nameof, so StartDate shows "StartDate" until a translation replaces it. EndDate and
 * StartDate use the same keys as the prescription selector.
 */
namespace Velranex.Prescription.Models.Language
{
    /// <summary>
    /// Texts of the DecadeSelect part of the Report module.
    /// </summary>
    public class ReportDecadeSelectLM
    {
        public string Decade { get; set; } = nameof(Decade);
        public string EndDate { get; set; } = nameof(EndDate);
        public string Interval { get; set; } = nameof(Interval);
        public string ReportMonth { get; set; } = nameof(ReportMonth);
        public string ReportYear { get; set; } = nameof(ReportYear);
        public string SelectDecade { get; set; } = nameof(SelectDecade);
        public string SelectDecadeType { get; set; } = nameof(SelectDecadeType);
        public string StartDate { get; set; } = nameof(StartDate);
    }
}
