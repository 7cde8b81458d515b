/*
 * A named relationship type with optional localized description and separate names for its lower
 * and upper sides.
 */
using Velranex.Core.Dtos.Base;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.UserRelationship;


public class UserRelationshipTypeResponse : NamedResponseBase
{
    public LocalizedString? Description { get; set; }
    public LocalizedString? LowerName { get; set; }
    public LocalizedString? UpperName { get; set; }
}
