namespace Velranex.Prescription.Models.Mdp
{
    /// <summary>
    /// A prescribed or dispensed quantity, its unit and the reason given for it.
    /// </summary>
    public class ProductAmount
    {
        public double? Amount { get; set; }

        public string Unit { get; set; }

        public string Justification { get; set; }
    }
}
