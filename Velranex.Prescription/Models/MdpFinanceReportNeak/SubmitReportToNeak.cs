namespace Velranex.Prescription.Models.MdpFinanceReportNeak
{
    /// <summary>
    /// Submitting a report to NEAK: the purse and report type chosen, and the NEAK sign-in token.
    /// </summary>
    public class SubmitReportToNeak
    {
        public string PurseCode { get; set; }

        public string ReportTypeCode { get; set; }

        public string LoginToken { get; set; }
    }
}
