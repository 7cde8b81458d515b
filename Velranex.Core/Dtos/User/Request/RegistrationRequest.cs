/*
 * Registers with a code and password, plus field values keyed by UserCreationField, each of any
 * type.
 */
using Velranex.Core.Shared.User;

namespace Velranex.Core.Dtos.User.Request;

public class RegistrationRequest
{
    public string RegistrationCode { get; set; } = string.Empty;
    public Dictionary<UserCreationField, object>? RegistrationFields { get; set; }
    public string Password { get; set; } = string.Empty;
}
