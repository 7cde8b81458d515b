/*
 * A relationship rule in a package: its type, whether the registered user is the lower side,
 * optional min and max counts, and tag ids.
 */
using Velranex.Core.Dtos.General;

namespace Velranex.Core.Dtos.UserCreationPackage.Response;

public class UserCreationRelationshipPackageResponse : ResponseBase
{
    public int TypeId { get; set; }
    /// <summary>
    /// Defaults to true, placing the registered user on the lower side.
    /// </summary>
    public bool RegisteredUserIsLower { get; set; } = true;

    public int? MinCount { get; set; }
    public int? MaxCount { get; set; }

    public List<int>? AvailableTagIds { get; set; }
    public List<int>? MandatoryTagIds { get; set; }
}
