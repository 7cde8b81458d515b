/*
 * Profile with an EesztUserId, full name and EnkkId, all starting empty, and an optional list of
 * organization and unit entries.
 */
namespace Velranex.Core.Dtos.User.Response;

public class EesztProfileResponse
{
    public string EesztUserId { get; set; } = string.Empty;
    public string EesztFullName { get; set; } = string.Empty;
    public string EnkkId { get; set; } = string.Empty;
    public List<EesztOrganizationAndUnitResponse>? OrganizationUnits { get; set; }
}
