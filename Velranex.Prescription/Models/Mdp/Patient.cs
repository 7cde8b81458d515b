/*
 * Patient identity, contact data and identifiers. Coded values are code-name pairs, and Address is
 * null until set.
 */
using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Prescription.Models.Mdp
{
    /// <summary>
    /// The patient of a prescription or dispense; PatientId is the patient's user id.
    /// </summary>
    public class Patient
    {
        public int PatientId { get; set; }

        public string FullName { get; set; }

        /// <summary>
        /// A non-nullable DateTime, so an unset birth date reads DateTime.MinValue rather than
        /// null, unlike FinanceData.PatientBirthDate.
        /// </summary>
        public DateTime BirthDate { get; set; }

        public CodeNamePair Gender { get; set; }

        public CodeNamePair Nationality { get; set; }

        public CodeNamePair PatientIdentifierType { get; set; }

        /// <summary>
        /// Read together with PatientIdentifierType, which gives the kind of identifier this value
        /// is.
        /// </summary>
        public string PatientIdentifierValue { get; set; }

        public string Phone { get; set; }

        public Address Address { get; set; }

        public string EuDocumentCode { get; set; }

        public string PublicHealthIdentifier { get; set; }

        public DateTime? PublicHealthIdentifierValidBy { get; set; }
    }
}
