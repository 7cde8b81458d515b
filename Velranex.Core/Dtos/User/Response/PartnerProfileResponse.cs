/*
 * Partner details: position, company and department names and an address, each optional.
 */
using Velranex.Core.Dtos.General;

namespace Velranex.Core.Dtos.User.Response;

public class PartnerProfileResponse
{
    public string? Position { get; set; }
    public string? CompanyName { get; set; }
    public string? DepartmentName { get; set; }
    public AddressResponse? Address { get; set; }
}
