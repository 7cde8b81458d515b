/*
 * A described role request that adds an optional string identifier.
 */
using Velranex.Core.Dtos.Base;

namespace Velranex.Core.Dtos.User.Request;

public class UserRoleRequest : DescribedRequestBase
{
    public string? Identifier { get; set; }
}
