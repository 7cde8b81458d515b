/*
 * A prescription as EESZT returns it. It is close to PrescriptionData, but the doctor and the
 * submitter are both EesztUser, and it has no patient or statement. PrescriptionTimestamp is
 * required, while ValidFrom and ValidTo may be null.
 */
using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Prescription.Models.Mdp.Eeszt
{
    /// <summary>
    /// A medical-device prescription as EESZT returns it, with its prescribing doctor, submitter
    /// and products.
    /// </summary>
    public class EesztPrescription
    {
        public string EesztId { get; set; }

        public string NeakId { get; set; }

        public string OutpatientLogNumber { get; set; }

        public string DocumentId { get; set; }

        public string DocumentDescription { get; set; }

        public DateTimeOffset PrescriptionTimestamp { get; set; }

        public DateTimeOffset? ValidFrom { get; set; }

        public DateTimeOffset? ValidTo { get; set; }

        public CodeNamePair Bno { get; set; }

        public CodeNamePair PrescriptionType { get; set; }

        public CodeNamePair ProductType { get; set; }

        public SpecialistRecommendation SpecialistRecommendation { get; set; }

        public string SpecialistRecommendationObjectId { get; set; }

        public EesztUser PrescribingDoctor { get; set; }

        public EesztUser Submitter { get; set; }

        /// <summary>
        /// Starts as an empty list, so a prescription without products gives no items rather than
        /// null.
        /// </summary>
        public List<PrescriptionProduct> Products { get; set; } = new();
    }
}
