namespace Velranex.Prescription.Models.Mdp
{
    /// <summary>
    /// A booking of a prescription: when the device is to be released and to whom.
    /// </summary>
    public class Dispense
    {
        public DateTimeOffset? DispenseTimestamp { get; set; }

        public Patient Patient { get; set; }
    }
}
