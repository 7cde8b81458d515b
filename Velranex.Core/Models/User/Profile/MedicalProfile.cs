/*
 * Holds a user's medical history as nullable single values and one list for each kind of record,
 * built from the element types in MedicalProfileElements.
 */
using Velranex.Core.Shared.User;
using Velranex.Core.Models.User.Profile.MedicalProfileElements;

namespace Velranex.Core.Models.User.Profile
{
    /// <summary>
    /// A user's medical history and health data.
    /// </summary>
    public class MedicalProfile
    {
        public int? FillingRate { get; set; }

        public PhysicalActivity? PhysicalActivity { get; set; }

        /// <summary>
        /// These are nullable enums, so null means the value is not given rather than a default
        /// member.
        /// </summary>
        public BloodType? BloodType { get; set; }

        public SkinType? SkinType { get; set; }

        /// <summary>
        /// ChronicDisease, ChilhoodDisease and PreviousDisease all hold DiseaseDiagnosis records,
        /// so only the property tells which history a record belongs to.
        /// </summary>
        public List<DiseaseDiagnosis> ChronicDisease { get; set; }

        public List<Medicine> LongtermMedication { get; set; }

        public List<DrugSensitivity> DrugSensitivity { get; set; }

        public List<Allergy> Allergy { get; set; }

        public List<Implant> Implant { get; set; }

        public List<Pregnancy> Pregnancy { get; set; }

        public List<DiseaseDiagnosis> ChilhoodDisease { get; set; }

        public List<Vaccination> Vaccination { get; set; }

        public List<DiseaseDiagnosis> PreviousDisease { get; set; }

        public List<Procedure> PreviousProcedure { get; set; }

        public List<FamilyAnamnesis> FamilyAnamnesis { get; set; }
    }
}
