/*
 * Holds a person's personal data as an entity: identity, several identity documents with validity
 * dates, contacts and preferences, with no logic of its own.
 */
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.User;

namespace Velranex.Core.Models.User.Profile
{
    /// <summary>
    /// A person's personal data, identity documents and contacts.
    /// </summary>
    public class PersonalProfile : EntityBase
    {
        public string Name { get; set; }

        /// <summary>
        /// Sex and MaritalStatus are nullable enums, so null means not given rather than a default
        /// member.
        /// </summary>
        public Sex? Sex { get; set; }

        public string MotherName { get; set; }

        public DateTime? Birthday { get; set; }

        public string Birthplace { get; set; }

        public string IdentityCardNumber { get; set; }

        public string SocialSecurityNumber { get; set; }

        public string EuSocialSecurityNumber { get; set; }

        public string PublicHealthcareCardNumber { get; set; }

        /// <summary>
        /// Validity date of the card numbered in the property above; StudentIdCardValidBy pairs
        /// with the student card number in the same way.
        /// </summary>
        public DateTime? PublicHealthcareCardValidBy { get; set; }

        public string EuDocumentCode { get; set; }

        public string StudentIdCardNumber { get; set; }

        public DateTime? StudentIdCardValidBy { get; set; }

        public string PartnerSystemIdentifier { get; set; }

        public string Nationality { get; set; }

        public MaritalStatus? MaritalStatus { get; set; }

        public PersonalContact PersonalContact { get; set; }

        public EmergencyContact EmergencyContact { get; set; }

        public string PreferredLanguage { get; set; }

        /// <summary>
        /// Nullable id of the profile picture, null when none is set.
        /// </summary>
        public int? ProfilePictureId { get; set; }

        public int? FillingRate { get; set; }

        public string Remark { get; set; }
    }
}
