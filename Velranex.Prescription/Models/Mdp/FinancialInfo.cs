namespace Velranex.Prescription.Models.Mdp
{
    /// <summary>
    /// The prices of a dispensed device: the total, the NEAK subsidy and what the patient pays.
    /// </summary>
    public class FinancialInfo
    {
        public double? TotalPrice { get; set; }

        public double? Subsidization { get; set; }

        public double? ChargeFee { get; set; }

        public double? QuasiChargeFee { get; set; }
    }
}
