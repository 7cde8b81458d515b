namespace Velranex.Prescription.Models.Mdp
{
    /// <summary>
    /// The dispense of a booked prescription as EESZT holds it: its EESZT id, the electronic
    /// handover receipt, the release time and the receiving patient.
    /// </summary>
    public class DispenseData
    {
        public string EesztId { get; set; }

        public string HandoverReceipt { get; set; }

        public DateTimeOffset? DispenseTimestamp { get; set; }

        public Patient Patient { get; set; }
    }
}
