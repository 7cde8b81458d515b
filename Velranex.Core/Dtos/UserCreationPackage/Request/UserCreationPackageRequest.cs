/*
 * Defines a user creation package: a validity window, a registration cap, a UI scope, roles and
 * tags on offer or required, flags, relationships to set up, required and optional fields, and
 * optional project membership.
 */
using Velranex.Core.Dtos.Base;
using Velranex.Core.Shared.UI;
using Velranex.Core.Shared.User;

namespace Velranex.Core.Dtos.UserCreationPackage.Request;

public class UserCreationPackageRequest: DescribedRequestBase
{
    public DateTime ValidFrom { get; set; }
    public DateTime ValidTo { get; set; }

    public int RegistrationMaxLimit { get; set; }

    public UIScopeType Scope { get; set; }
    /// <summary>
    /// ScopeIdentifier is typed object, so it may hold a value of any type.
    /// </summary>
    public object? ScopeIdentifier { get; set; }

    public List<string>? Roles { get; set; }
    public List<string>? AvailableRoles { get; set; }
    public List<int>? AvailableTagIds { get; set; }
    public List<int>? MandatoryTagIds { get; set; }
    /// <summary>
    /// Flags and Relationships start as empty lists rather than null, unlike the other lists here.
    /// </summary>
    public List<UserFlag> Flags { get; set; } = new List<UserFlag>();
    public List<UserCreationRelationshipPackageRequest> Relationships { get; set; } = new List<UserCreationRelationshipPackageRequest>();
    public List<string>? RequiredCreationFields { get; set; }
    public List<string>? OptionalCreationFields { get; set; }
    public string? UsernameSourceField { get; set; }

    // Project
    public int? ProjectId { get; set; }
	public List<string>? AvailableProjectRoles { get; set; }
    public List<int>? AvailableSuperiorIds { get; set; }
    public Dictionary<ParticipantParameter, object>? ProjectParameters { get; set; }
}
