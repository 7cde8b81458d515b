/*
 * Describes a registration template on top of the inherited tag lists: validity period,
 * registration cap and count, scope, roles, flags, relationship packages, requested fields and
 * project settings.
 */
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.UI;
using Velranex.Core.Shared.User;

namespace Velranex.Core.Models.UserCreationPackage
{
    /// <summary>
    /// A registration template: who may register in a period, with which roles, flags, fields,
    /// relationships and project membership.
    /// </summary>
    public class UserCreationPackage : TaggedPackageBase
    {
        public LocalizedString Name { get; set; }

        public LocalizedString Description { get; set; }

        public DateTime ValidFrom { get; set; }

        public DateTime ValidTo { get; set; }

        /// <summary>
        /// RegistrationMaxLimit and RegistrationCount are plain ints, and this class never checks
        /// one against the other.
        /// </summary>
        public int RegistrationMaxLimit { get; set; }

        public int RegistrationCount { get; set; }

        public UIScopeType Scope { get; set; }

        /// <summary>
        /// Typed as object, so the model fixes no type for this value.
        /// </summary>
        public object ScopeIdentifier { get; set; }

        public List<string> Roles { get; set; }

        public List<string> AvailableRoles { get; set; }

        /// <summary>
        /// Flags and Relationships start as empty lists, so a new instance has them non-null unless
        /// they are set to null.
        /// </summary>
        public List<UserFlag> Flags { get; set; } = new();

        public List<UserCreationRelationshipPackage> Relationships { get; set; } = new();

        public bool? AskForPassword { get; set; }

        public List<string> RequiredCreationFields { get; set; }

        public List<string> OptionalCreationFields { get; set; }

        public string UsernameSourceField { get; set; }

        public int? ProjectId { get; set; }

        public List<string> AvailableProjectRoles { get; set; }

        public List<int> AvailableSuperiorIds { get; set; }

        public Dictionary<ParticipantParameter, object> ProjectParameters { get; set; }
    }
}
