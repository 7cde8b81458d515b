/*
 * Personal data of a user: name, sex, birth data, identity and healthcare document numbers with
 * validity dates, nationality, marital status, personal and emergency contacts, and preferences.
 */
using Velranex.Core.Dtos.General;
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.User;

namespace Velranex.Core.Dtos.User.Response;

public class PersonalProfileResponse : ResponseBase
{
    /// <summary>
    /// Name is the only field here that starts non-null; every other one may be left null.
    /// </summary>
    public string Name { get; set; } = string.Empty;
    public Sex? Sex { get; set; }
    public string? MotherName { get; set; }
    public DateTime? Birthday { get; set; }

    public string? Birthplace { get; set; }

    public string? IdentityCardNumber { get; set; }

    public string? SocialSecurityNumber { get; set; }
    public string? EuSocialSecurityNumber { get; set; }
    public string? PublicHealthcareCardNumber { get; set; }
    public DateTime? PublicHealthcareCardValidBy { get; set; }

    public string? EuDocumentCode { get; set; }
    public string? StudentIdCardNumber { get; set; }
    public DateTime? StudentIdCardValidBy { get; set; }
    public string? PartnerSystemIdentifier { get; set; }
    public string? Nationality { get; set; }
    public MaritalStatus? MaritalStatus { get; set; }
    public PersonalContactResponse? PersonalContact { get; set; }
    public EmergencyContactResponse? EmergencyContact { get; set; }
    public string? PreferredLanguage { get; set; }

    /// <summary>
    /// The profile picture is referenced by id rather than held here.
    /// </summary>
    public int? ProfilePictureId { get; set; }
    /// <summary>
    /// FillingRate also appears on MedicalProfileResponse; each profile carries its own.
    /// </summary>
    public int? FillingRate { get; set; }
    public string? Remark { get; set; }
}
