namespace Velranex.Prescription.Models.Mdp
{
    /// <summary>
    /// The specialist's recommendation a prescription is based on.
    /// </summary>
    public class SpecialistRecommendation
    {
        public DateTime? RecommendationDate { get; set; }

        public string LogNumber { get; set; }

        public string EnkkId { get; set; }

        public string StampNumber { get; set; }

        public string SpecialistName { get; set; }
    }
}
