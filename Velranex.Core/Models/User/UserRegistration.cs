/*
 * Holds an administrator's registration input: roles, the password and its confirmation, the
 * package's required and optional field values keyed by UserCreationField, and the relationships
 * to create.
 */
using Velranex.Core.Shared.User;

namespace Velranex.Core.Models.User
{
    /// <summary>
    /// A user registered by an administrator through a user creation package.
    /// </summary>
    public class UserRegistration
    {
        /// <summary>
        /// Unlike the collections below, this list has no initializer, so it stays null until
        /// assigned.
        /// </summary>
        public List<string> Roles { get; set; }

        public bool? AskForPassword { get; set; }

        public string Password { get; set; }

        public string PasswordConfirm { get; set; }

        public Dictionary<UserCreationField, object> RequiredRegistrationFields { get; set; } = new();

        public Dictionary<UserCreationField, object> OptionalRegistrationFields { get; set; } = new();

        public List<CreateUserRelationship> CreateRelationships { get; set; } = new();
    }
}
