/*
 * A described role response that adds an optional string identifier.
 */
using Velranex.Core.Dtos.Base;

namespace Velranex.Core.Dtos.User.Response;

public class UserRoleResponse : DescribedResponseBase
{
    public string? Identifier { get; set; }
}
