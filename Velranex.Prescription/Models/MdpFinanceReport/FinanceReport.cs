namespace Velranex.Prescription.Models.MdpFinanceReport
{
    /// <summary>
    /// The prescription lines of a finance report (one page of them).
    /// </summary>
    public class FinanceReport
    {
        public List<FinanceReportPrescription> Prescriptions { get; set; } = new();
    }
}
