using Velranex.Prescription.Models.Mdp;
using Velranex.Prescription.Shared.Common;

namespace Velranex.Prescription.Models.MdpFinanceReport
{
    /// <summary>
    /// A NEAK finance report: its period, description, state and totals; once submitted, the
    /// transaction id NEAK gave it and the SHA-256 hash of what was submitted.
    /// </summary>
    public class FinanceReportHeader
    {
        public int EntryId { get; set; }

        public DateTimeOffset StartDate { get; set; }

        public DateTimeOffset EndDate { get; set; }

        public string Description { get; set; }

        public string TransactionId { get; set; }

        public string ShaCode { get; set; }

        public FinanceReportSubMissionState State { get; set; }

        public FinancialInfo ReportSumFinancialInfo { get; set; }
    }
}
