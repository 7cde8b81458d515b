/*
 * Personal contact: optional address and phone, and an email that starts empty.
 */
using Velranex.Core.Dtos.General;

namespace Velranex.Core.Dtos.User.Response;

public class PersonalContactResponse
{
    public AddressResponse? Address { get; set; }
    public string? Phone { get; set; }
    public string Email { get; set; } = string.Empty;
}
