using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Prescription.Models.Mdp
{
    /// <summary>
    /// The header of a medical-device (MDP) prescription: its EESZT and NEAK identity, diagnosis,
    /// type, dates, and the doctor, operator, patient, statement and specialist recommendation
    /// parts of the form.
    /// </summary>
    public class PrescriptionData
    {
        public string EesztId { get; set; }

        public string NeakId { get; set; }

        public string OutpatientLogNumber { get; set; }

        public CodeNamePair Bno { get; set; }

        public CodeNamePair PrescriptionType { get; set; }

        public CodeNamePair ProductType { get; set; }

        public DateTimeOffset PrescriptionTimestamp { get; set; }

        public DateTimeOffset? PrescriptionValidFrom { get; set; }

        public DateTimeOffset? PrescriptionValidTo { get; set; }

        public Doctor Doctor { get; set; }

        public Submitter Submitter { get; set; }

        public Patient Patient { get; set; }

        public Statement Statement { get; set; }

        public SpecialistRecommendation SpecialistRecommendation { get; set; }

        public string SpecialistRecommendationObjectId { get; set; }
    }
}
