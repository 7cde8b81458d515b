namespace Velranex.Prescription.Models.MdpFinance
{
    /// <summary>
    /// A prescription chosen for a finance report, with the dispensed products (their EntryIds)
    /// that are reported.
    /// </summary>
    public class FinancedProductIds
    {
        public int PrescriptionId { get; set; }

        public List<int> ProductIds { get; set; } = new();
    }
}
