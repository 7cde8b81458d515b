/*
 * An organization and, optionally, one of its units under a nickname; organization fields start as
 * empty strings, while unit fields, phone and address may be null.
 */
namespace Velranex.Core.Dtos.User.Response;

public class EesztOrganizationAndUnitResponse
{
    public string Nickname { get; set; } = string.Empty;
    // Organization
    public string OrganizationEesztId { get; set; } = string.Empty;
    public string OrganizationNnkId { get; set; } = string.Empty;
    public string OrganizationName { get; set; } = string.Empty;
    // Organization Unit
    public string? OrganizationUnitEesztId { get; set; }
    public string? OrganizationUnitNnkId { get; set; }
    public string? OrganizationUnitName { get; set; }
    public string? PhoneNumber { get; set; }
    public string? Address { get; set; }
}
