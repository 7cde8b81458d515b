/*
 * Account view of a user: username, role names, flags and the registration time with its UTC
 * offset.
 */
using Velranex.Core.Dtos.General;
using Velranex.Core.Shared.User;

namespace Velranex.Core.Dtos.User.Response;

public class UserResponse : ResponseBase
{
    public string Username { get; set; } = string.Empty;
    public List<string>? Roles { get; set; }
    public List<UserFlag>? Flags { get; set; }
    public DateTimeOffset RegistrationDate { get; set; }
}
