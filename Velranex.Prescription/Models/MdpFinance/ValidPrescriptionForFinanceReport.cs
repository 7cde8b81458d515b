using Velranex.Prescription.Models.Mdp;

namespace Velranex.Prescription.Models.MdpFinance
{
    /// <summary>
    /// A dispensed prescription of the period whose financing data is complete: to report, or
    /// already reported (ReportIds: the reports holding it).
    /// </summary>
    public class ValidPrescriptionForFinanceReport
    {
        public int PrescriptionId { get; set; }

        public string EesztId { get; set; }

        public string NeakId { get; set; }

        public string PatientName { get; set; }

        public DateTimeOffset? DispenseTimestamp { get; set; }

        public List<DispenseProduct> Products { get; set; } = new();

        public List<int> ReportIds { get; set; } = new();
    }
}
