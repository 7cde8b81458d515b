namespace Velranex.Prescription.Models.Mdp
{
    /// <summary>
    /// The doctor's statement of a change in the patient's state or size, and the NEAK
    /// preliminary approval it may rest on.
    /// </summary>
    public class Statement
    {
        public string StateChangeDescription { get; set; }

        public string SizeChangeDescription { get; set; }

        public bool? PatientStatementAvailable { get; set; }

        public PreliminaryApproval PreliminaryApproval { get; set; }
    }
}
