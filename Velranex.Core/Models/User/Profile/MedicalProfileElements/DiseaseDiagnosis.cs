namespace Velranex.Core.Models.User.Profile.MedicalProfileElements
{
    /// <summary>
    /// A diagnosed disease, given by a disease base entry or by name only.
    /// </summary>
    public class DiseaseDiagnosis
    {
        public int? DiseaseId { get; set; }

        public string Name { get; set; }

        public string IcdCode { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }
    }
}
