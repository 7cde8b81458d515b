namespace Velranex.Prescription.Models.Mdp
{
    /// <summary>
    /// A stored medical-device prescription as the list shows it: its data and products, the
    /// booking and dispense once they exist, the NEAK financing data once entered, and the remark.
    /// </summary>
    public class MdPrescriptionList
    {
        public int EntryId { get; set; }

        public DateTimeOffset CreatedAt { get; set; }

        public PrescriptionData PrescriptionData { get; set; }

        public List<PrescriptionProduct> Products { get; set; } = new();

        public DispenseData DispenseData { get; set; }

        public List<DispenseProduct> DispensedProducts { get; set; } = new();

        public FinanceData FinanceData { get; set; }

        public string Remark { get; set; }
    }
}
