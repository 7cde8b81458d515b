/*
 * A relationship between two users by upper and lower id and a type id, with optional tag ids.
 */
using Velranex.Core.Dtos.General;

namespace Velranex.Core.Dtos.UserRelationship;

public class UserRelationshipRequest : RequestBase
{
    public int UpperId { get; set; }
    public int LowerId { get; set; }
    public int TypeId { get; set; }

    public List<int>? TagIds { get; set; }
}
