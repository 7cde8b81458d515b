namespace Velranex.Prescription.Models.Mdp
{
    /// <summary>
    /// A NEAK preliminary approval: its number and validity.
    /// </summary>
    public class PreliminaryApproval
    {
        public string NeakApprovalNumber { get; set; }

        public DateTimeOffset ValidFrom { get; set; }

        public DateTimeOffset ValidTo { get; set; }
    }
}
