/*
 * Professional details: registration number, position, ward by id and name, institution name and
 * address, and an AntszCode, each optional.
 */
using Velranex.Core.Dtos.General;

namespace Velranex.Core.Dtos.User.Response;

public class HealthProfessionalProfileResponse
{
    public string? RegistrationNumber { get; set; }
    public string? Position { get; set; }
    public int? WardId { get; set; }
    public string? InstitutionName { get; set; }
    public AddressResponse? Address { get; set; }
    public string? WardName { get; set; }
    public string? AntszCode { get; set; }
}
