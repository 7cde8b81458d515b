namespace Velranex.Core.Models.User.Profile.MedicalProfileElements
{
    /// <summary>
    /// Sensitivity to an active agent, given by an agent base entry or by name only.
    /// </summary>
    public class DrugSensitivity
    {
        public int? AgentId { get; set; }

        public string Name { get; set; }

        public DateTime? IdentificationDate { get; set; }
    }
}
