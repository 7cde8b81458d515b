namespace Velranex.Prescription.Models.Mdp
{
    /// <summary>
    /// What is sent when a booked prescription is dispensed: the dispensed products and the
    /// handover receipt.
    /// </summary>
    public class DispenseDetails
    {
        public List<DispenseProduct> Products { get; set; } = new();

        public string HandoverReceipt { get; set; }
    }
}
