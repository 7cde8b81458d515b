using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.User.Profile;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Models.User
{
    /// <summary>
    /// The data lists and cards show about a user: name, identifiers, contact, roles and
    /// workplace.
    /// </summary>
    public class UserBaseData : EntityBase
    {
        /// <summary>
        /// Query filter name for looking users up by social security number.
        /// </summary>
        public const string SSN_QUERY = nameof(Ssn);

        public string Username { get; set; }

        /// <summary>
        /// The user's roles: role identifier to localized role name.
        /// </summary>
        public Dictionary<string, LocalizedString> Roles { get; set; }

        public string PersonName { get; set; }

        public string Ssn { get; set; }

        public PersonalContact Contact { get; set; }

        public DateTime? DateOfBirth { get; set; }

        public string PartnerSystemIdentifier { get; set; }

        public string InstitutionName { get; set; }

        public int? WardId { get; set; }

        public string WardName { get; set; }

        public string MedicalPosition { get; set; }

        public string CompanyName { get; set; }

        public string DepartmentName { get; set; }

        public string PartnerPosition { get; set; }

        public List<int> UserTagIds { get; set; }
    }
}
