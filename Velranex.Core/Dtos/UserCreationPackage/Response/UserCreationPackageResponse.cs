/*
 * A user creation package as returned: the request fields plus a count of registrations so far and
 * whether to ask for a password.
 */
using Velranex.Core.Dtos.Base;
using Velranex.Core.Shared.UI;
using Velranex.Core.Shared.User;

namespace Velranex.Core.Dtos.UserCreationPackage.Response;

public class UserCreationPackageResponse : DescribedResponseBase
{
    public DateTime ValidFrom { get; set; }
    public DateTime ValidTo { get; set; }

    public int RegistrationMaxLimit { get; set; }
    /// <summary>
    /// RegistrationCount sits beside RegistrationMaxLimit; this class does not check one against
    /// the other.
    /// </summary>
    public int RegistrationCount { get; set; }

    public UIScopeType Scope { get; set; }
    public object? ScopeIdentifier { get; set; }

    public List<string>? Roles { get; set; }
    public List<string>? AvailableRoles { get; set; }
    public List<int>? AvailableTagIds { get; set; }
    public List<int>? MandatoryTagIds { get; set; }
    public List<UserFlag> Flags { get; set; } = new List<UserFlag>();
    /// <summary>
    /// Relationships here use the response relationship type, which holds min and max counts and
    /// tag lists instead of user ids.
    /// </summary>
    public List<UserCreationRelationshipPackageResponse> Relationships { get; set; } = new List<UserCreationRelationshipPackageResponse>();
    /// <summary>
    /// AskForPassword is nullable, so it has three states: true, false or unset.
    /// </summary>
    public bool? AskForPassword { get; set; }
    public List<string>? RequiredCreationFields { get; set; }
    public List<string>? OptionalCreationFields { get; set; }
    public string? UsernameSourceField { get; set; }

    // Project
    public int? ProjectId { get; set; }
	public List<string>? AvailableProjectRoles { get; set; }
    public List<int>? AvailableSuperiorIds { get; set; }
    public Dictionary<ParticipantParameter, object>? ProjectParameters { get; set; }
}
