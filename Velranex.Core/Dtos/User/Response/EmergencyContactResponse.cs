/*
 * An emergency contact's name, address and phone, all optional, with an email that starts empty.
 */
using Velranex.Core.Dtos.General;

namespace Velranex.Core.Dtos.User.Response;

public class EmergencyContactResponse
{
    public string? Name { get; set; }
    public AddressResponse? Address { get; set; }
    public string? Phone { get; set; }
    public string Email { get; set; } = string.Empty;

}
