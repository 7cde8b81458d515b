using Velranex.Prescription.Shared.Common;

namespace Velranex.Prescription.Models.MdpFinanceReportNeak
{
    /// <summary>
    /// Asking NEAK to validate a submitted report: the kind of check, the code NEAK gave the
    /// submission (its transaction id), and the NEAK sign-in token.
    /// </summary>
    public class ValidateSubmittedReport
    {
        public ReportValidationType ValidationType { get; set; }

        public string ValidationCode { get; set; }

        public string LoginToken { get; set; }
    }
}
