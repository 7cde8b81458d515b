namespace Velranex.Prescription.Models.MdpFinance
{
    /// <summary>
    /// A new finance report: its period, description and the prescriptions it holds.
    /// </summary>
    public class GeneratePrescriptionReport
    {
        public List<FinancedProductIds> IncludedProducts { get; set; } = new();

        public string Description { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }
    }
}
