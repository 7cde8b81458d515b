namespace Velranex.Prescription.Models.MdpFinance
{
    /// <summary>
    /// A dispensed prescription of the period that can't be reported yet: what its financing data
    /// lacks, and its products that lack financing data.
    /// </summary>
    public class InvalidPrescriptionForFinanceReport
    {
        public int PrescriptionId { get; set; }

        public List<string> Messages { get; set; } = new();

        public List<InvalidProductForFinanceReport> InvalidProducts { get; set; } = new();
    }
}
