/*
 * Flattened summary of a user: username, roles, person name, SSN, contact, birth date, fields
 * matching the health professional and partner profiles, and tag ids.
 */
using Velranex.Core.Dtos.General;
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.User;

namespace Velranex.Core.Dtos.User.Response;

public class UserBaseDataResponse : ResponseBase
{
    public string? Username { get; set; }
    /// <summary>
    /// Roles maps each role key to its localized name, unlike UserResponse, which lists plain
    /// strings.
    /// </summary>
    public Dictionary<string, LocalizedString>? Roles { get; set; }
    public string? PersonName { get; set; }
    public string? Ssn { get; set; }
    public PersonalContactResponse? Contact { get; set; }
    public DateTime? DateOfBirth { get; set; }
    public string? PartnerSystemIdentifier { get; set; }
    public string? InstitutionName { get; set; }
    public int? WardId { get; set; }
    public string? WardName { get; set; }
    public string? MedicalPosition { get; set; }
    public string? CompanyName { get; set; }
    public string? DepartmentName { get; set; }
    public string? PartnerPosition { get; set; }
    public List<int>? UserTagIds { get; set; }
}
