/*
 * Asks for a typed relationship with optional tags; unlike UserRelationshipRequest, either user id
 * may be null.
 */
using Velranex.Core.Dtos.General;

namespace Velranex.Core.Dtos.User.Request;

public class CreateUserRelationshipRequest : RequestBase
{
    public int? UpperId { get; set; }
    public int? LowerId { get; set; }
    public int TypeId { get; set; }

    public List<int>? TagIds { get; set; }
}
